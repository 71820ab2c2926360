/*
 * An emergency plan: service and rapid numbers, and a contact person with phone country code and
 * number. It also holds a file by id, link and description, raw bytes for a new file, and the
 * locations and custom contacts.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Dtos;

namespace Portable.Dtos;

public class EmergencyPlanDto
{
    public string EmergencyServiceNumber { get; set; }
    public string RapidNumber { get; set; }
    public string ContactPerson { get; set; }
    public string ContactPhoneCountryCode { get; set; }
    public string ContactNumber { get; set; }
    public string FileId { get; set; }
    public string FileLink { get; set; }
    public string FileDescription { get; set; }
    public byte[] NewFileData { get; set; }
    /// <summary>
    /// Both lists start empty rather than null, so callers can add to them at once.
    /// </summary>
    public List<EmergencyPlanLocationDto> Locations { get; set; } = new();
    public List<EmergencyContactDto> CustomContacts { get; set; } = new();
}
