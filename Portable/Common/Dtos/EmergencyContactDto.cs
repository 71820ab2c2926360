namespace BriroBex.Portable.Common.Dtos;

/// <summary>
/// A contact listed on a property's emergency plan, such as a neighbour or a vet.
/// </summary>
public class EmergencyContactDto
{
    public string Name { get; set; }

    public string PhoneNumberCountryCode { get; set; }

    public string PhoneNumber { get; set; }

    /// <summary>
    /// What the contact is for, in the words the user chose.
    /// </summary>
    public string Type { get; set; }
}
