/*
 * Gathers what is sent to create a property: name, address, boundary text, property types, an
 * optional group id, time zone and image bytes.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Properties;

public class CreatePropertyDto
{
    public string Name { get; set; }
    public string Address { get; set; }
    public string Boundary { get; set; }
    public List<FarmType> PropertyTypes { get; set; }
    public long? PropertyGroupId { get; set; }
    public string TimeZone { get; set; }
    public byte[] ImageBytes { get; set; }
}
