/*
 * Contact fields for a visited property, with a derived phone number for display.
 */
using BriroBex.Portable.Common.Utils;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Models.Properties;

public class VisitedPropertyContactModel : IHasContactFields
{
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? PhoneCountryCode { get; set; }
    public string? PhoneNumber { get; set; }

    /// <summary>
    /// Null when the number is empty or whitespace; otherwise PhoneUtils formats it with the
    /// country code, which may itself be null.
    /// </summary>
    public string? FullPhoneNumber
    {
        get
        {
            if (string.IsNullOrWhiteSpace(PhoneNumber))
                return null;

            return PhoneUtils.FormatPhoneNumber(PhoneCountryCode, PhoneNumber);
        }
    }
}
