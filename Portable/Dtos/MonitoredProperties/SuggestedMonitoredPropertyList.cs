/*
 * Wraps a list of suggested properties so they travel as one body.
 */
using System.Collections.Generic;

namespace Portable.Dtos.MonitoredProperties;

public class SuggestedMonitoredPropertyList
{
    public List<SuggestedMonitoredPropertyDto> Properties { get; set; }
}
