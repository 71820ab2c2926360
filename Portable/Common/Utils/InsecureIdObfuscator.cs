using System;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// Turns database ids into short codes that do not show the id or the order of ids at a glance, and back. It
/// hides nothing from anyone who knows this code.
/// </summary>
public static class InsecureIdObfuscator
{
    private const long Mask = 0x5DEECE66DL;
    private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyz";

    /// <summary>
    /// The code for an id: the id mixed with a fixed mask, written in base 36, e.g. 1 gives "bl0awdo".
    /// </summary>
    public static string Obfuscate(long id)
    {
        var value = (ulong)(id ^ Mask);
        var code = string.Empty;
        do
        {
            code = Digits[(int)(value % 36)] + code;
            value /= 36;
        }
        while (value > 0);

        return code;
    }

    /// <summary>
    /// The id a code stands for, or null when the text is not such a code (any case, spaces around ignored).
    /// </summary>
    public static long? Deobfuscate(string code)
    {
        var text = code?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(text) || text.Length > 13)
        {
            return null;
        }

        ulong value = 0;
        foreach (var c in text)
        {
            var digit = Digits.IndexOf(c);
            if (digit < 0)
            {
                return null;
            }

            try
            {
                value = checked(value * 36 + (ulong)digit);
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        return (long)value ^ Mask;
    }
}
