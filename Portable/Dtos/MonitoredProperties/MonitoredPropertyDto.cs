/*
 * Pairs a property's text details with its industry id value.
 */
using Portable.Dtos.Properties;

namespace Portable.Dtos.MonitoredProperties;

public class MonitoredPropertyDto
{
    public PropertyTextDto PropertyDetails { get; set; }
    public string IndustryIdValue { get; set; }
}
