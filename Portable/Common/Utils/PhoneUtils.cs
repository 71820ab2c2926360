using System.Linq;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// Phone numbers are kept as the country prefix and the national number joined by a space, e.g. "+45 12345678", or
/// "64 211234567" with a prefix of digits as the countries list keeps it.
/// </summary>
public static class PhoneUtils
{
    /// <summary>
    /// Joins a prefix such as "+45" and a national number such as "12 34 56 78" into "+45 12345678": the
    /// number keeps only its digits and loses a leading trunk zero. A missing number gives null.
    /// </summary>
    public static string FormatPhoneNumber(string prefix, string number)
    {
        var digits = new string((number ?? string.Empty).Where(char.IsDigit).ToArray()).TrimStart('0');
        if (digits.Length == 0)
        {
            return null;
        }

        return string.IsNullOrWhiteSpace(prefix) ? digits : $"{prefix.Trim()} {digits}";
    }

    /// <summary>
    /// The prefix part of a stored number, e.g. "+45" of "+45 12345678" or "64" of "64 211234567"; null when the
    /// number has no prefix. A prefix without '+' is read only from the stored form: digits, one space, digits.
    /// </summary>
    public static string GetCountryCodeFromPhoneNumber(string phoneNumber)
    {
        var trimmed = phoneNumber?.Trim();
        var space = trimmed?.IndexOf(' ') ?? -1;
        if (space < 1 || !trimmed.StartsWith('+') && !trimmed.Remove(space, 1).All(char.IsDigit))
        {
            return null;
        }

        return trimmed[..space];
    }

    /// <summary>
    /// The national part of a stored number, e.g. "12345678" of "+45 12345678"; the whole number when it has
    /// no prefix.
    /// </summary>
    public static string GetNationalNumberFromPhoneNumber(string phoneNumber)
    {
        var trimmed = phoneNumber?.Trim();
        var prefix = GetCountryCodeFromPhoneNumber(trimmed);
        return prefix is null ? trimmed : trimmed[prefix.Length..].Trim();
    }
}
