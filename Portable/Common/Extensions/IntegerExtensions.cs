using BriroBex.Portable.Common.Utils;

namespace BriroBex.Portable.Common.Extensions;

public static class IntegerExtensions
{
    /// <summary>
    /// The count followed by its word, e.g. "1 step" or "3 steps".
    /// </summary>
    public static string ToCountWithPluralisation(this int count, string singular, string plural) =>
        $"{count} {StringUtils.Pluralisation(count, singular, plural)}";

    /// <summary>
    /// The singular or plural format text with the count put in place of "{0}", e.g. "{0} hours ago" gives
    /// "3 hours ago".
    /// </summary>
    public static string FormatCountWithPluralisation(this int count, string singularFormat, string pluralFormat) =>
        string.Format(StringUtils.Pluralisation(count, singularFormat, pluralFormat), count);
}
