namespace BriroBex.Portable.Common.Utils;

public static class StringUtils
{
    /// <summary>
    /// The singular word for a count of exactly one, otherwise the plural word; the count itself is not
    /// added.
    /// </summary>
    public static string Pluralisation(this int count, string singular, string plural) => count == 1 ? singular : plural;
}
