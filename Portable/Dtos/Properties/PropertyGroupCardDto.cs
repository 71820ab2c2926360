/*
 * Holds a property group's id and name with the cards of its properties.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Properties;

public class PropertyGroupCardDto
{
    public long Id { get; set; }
    public string GroupName { get; set; }
    public List<PropertyCardDto> Properties { get; set; }
}
