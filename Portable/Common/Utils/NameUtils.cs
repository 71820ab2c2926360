using System;
using System.Linq;

namespace BriroBex.Portable.Common.Utils;

public static class NameUtils
{
    /// <summary>
    /// Splits a full name at its first space: "Mary Jane Smith" gives "Mary" and "Jane Smith"; a single word is
    /// the first name with an empty last name; a blank name gives two empty names.
    /// </summary>
    public static void GetFirstAndLastFromFullName(string fullName, out string firstName, out string lastName)
    {
        var parts = (fullName ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        firstName = parts.Length > 0 ? parts[0] : string.Empty;
        lastName = parts.Length > 1 ? parts[1].Trim() : string.Empty;
    }

    /// <summary>
    /// The upper-case first letters of the first and last words, e.g. "Mary Jane Smith" gives "MS" and "Mary"
    /// gives "M"; a blank name gives an empty text.
    /// </summary>
    public static string GetInitials(string name)
    {
        var words = (name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }

        var initials = words.Length == 1 ? $"{words[0][0]}" : $"{words[0][0]}{words.Last()[0]}";
        return initials.ToUpperInvariant();
    }
}
