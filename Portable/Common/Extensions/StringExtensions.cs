using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BriroBex.Portable.Common.Utils;

namespace BriroBex.Portable.Common.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Splits a PascalCase or underscored name into words, keeping acronyms whole and lower-casing the other
    /// words after the first, e.g. "OSISiteInvite" gives "OSI site invite" and "Confined_space" "Confined space".
    /// </summary>
    internal static string PascalToReadable(this string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        var words = Regex.Matches(value, "[A-Z]+(?![a-z])|[A-Z]?[a-z]+|[0-9]+");
        var result = new string[words.Count];
        for (var i = 0; i < words.Count; i++)
        {
            var word = words[i].Value;
            var isAcronym = word.Length > 1 && word.ToUpperInvariant() == word;
            result[i] = i == 0 || isAcronym ? word : word.ToLowerInvariant();
        }

        return result.Length == 0 ? value : string.Join(" ", result);
    }

    /// <summary>
    /// Capitalises the first letter of every word, e.g. "shared documents" gives "Shared Documents".
    /// </summary>
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

    public static string ToTitleCase(this string value) =>
        value is null ? null : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value);

    /// <summary>
    /// The text with its first letter in upper case, e.g. "contact us" gives "Contact us".
    /// </summary>
    public static string Capitalize(this string value) =>
        string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value[1..];

    public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// Whether the text holds the filter text, ignoring case; a blank filter matches everything and a null text
    /// matches only a blank filter.
    /// </summary>
    public static bool MatchesFilter(this string value, string filter) =>
        string.IsNullOrWhiteSpace(filter)
        || value?.Contains(filter.Trim(), StringComparison.CurrentCultureIgnoreCase) == true;

    public static string RemoveWhitespace(this string value) =>
        value is null ? null : new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());

    public static string StringJoin(this IEnumerable<string> values, char separator) => string.Join(separator, values);

    /// <summary>
    /// Whether the address is a made-up one as test data uses: one at a domain reserved for examples and
    /// tests (example.com, example.org, example.net, or ending in .test or .invalid).
    /// </summary>
    public static bool IsFakeEmailForNonProd(this string email)
    {
        var domain = email?.Trim().Split('@').LastOrDefault()?.ToLowerInvariant();
        return domain is "example.com" or "example.org" or "example.net"
               || domain?.EndsWith(".test") == true || domain?.EndsWith(".invalid") == true;
    }

    /// <summary>
    /// A stored phone number for display and comparison: the prefix and the digits of the national number,
    /// e.g. "+45 12 34-56 78" gives "+45 12345678".
    /// </summary>
    public static string FormatPhoneNumber(this string phoneNumber) =>
        PhoneUtils.FormatPhoneNumber(PhoneUtils.GetCountryCodeFromPhoneNumber(phoneNumber),
            PhoneUtils.GetNationalNumberFromPhoneNumber(phoneNumber));
}
