/*
 * Plain contact entry of an emergency plan holding an optional name, phone country code, number
 * and type, with Copy giving a separate instance for editing.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public class EmergencyContactModel
{
    public string? Name { get; set; }
    public string? PhoneNumberCountryCode { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Type { get; set; }

    public EmergencyContactModel(string? name, string? phoneNumberCountryCode, string? phoneNumber, string? type)
    {
        Name = name;
        PhoneNumberCountryCode = phoneNumberCountryCode;
        PhoneNumber = phoneNumber;
        Type = type;
    }

    internal EmergencyContactModel Copy()
    {
        return new EmergencyContactModel(Name, PhoneNumberCountryCode, PhoneNumber, Type);
    }
}
