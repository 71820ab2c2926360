/*
 * Stores a phone number as a prefix and a local number; FullPhoneNumber joins them through
 * PhoneUtils.FormatPhoneNumber.
 */
using BriroBex.Portable.Common.Utils;

namespace Brirobex.WebBlazor.Components.Models;

public class PhoneNumber
{
    public string? Prefix { get; set; }
    internal string? LocalNumber { get; set; }

    public string FullPhoneNumber()
    {
        return PhoneUtils.FormatPhoneNumber(Prefix, LocalNumber);
    }
}
