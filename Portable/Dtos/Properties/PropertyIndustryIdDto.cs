/*
 * Describes a property by id, name, address and time zone, with its industry ids per monitoring
 * company.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Properties;

public class PropertyIndustryIdDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string TimeZone { get; set; }
    public List<IndustryIdDto> IndustryIds { get; set; }
}
