/*
 * Gathers what is sent to create a private property: name, address, boundary text, property types,
 * time zone, industry id, image bytes and a contact.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Users;

namespace Portable.Dtos.Properties;

public class CreatePrivatePropertyDto
{
    public string Name { get; set; }
    public string Address { get; set; }
    public string Boundary { get; set; }
    public List<FarmType> PropertyTypes { get; set; }
    public string TimeZone { get; set; }
    public string IndustryId { get; set; }
    public byte[] ImageBytes { get; set; }
    public ContactDto Contact { get; set; }
}
