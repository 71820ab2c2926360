/*
 * Pairs one property group with the property cards listed under it.
 */
using System.Collections.Generic;
using Portable.Dtos.Properties;

namespace Portable.Dtos.FarmContent;

public class PropertyGroupWithPropertiesDto
{
    public PropertyGroupDto Group { get; set; }
    public List<PropertyCardDto> Properties { get; set; }
}
