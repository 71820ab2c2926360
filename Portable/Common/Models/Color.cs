using System;
using System.Globalization;

namespace BriroBex.Portable.Common.Models;

/// <summary>
/// A colour read from an HTML hex code.
/// </summary>
public class Color
{
    private Color(byte red, byte green, byte blue)
    {
        Red = red;
        Green = green;
        Blue = blue;
    }

    public byte Red { get; }

    public byte Green { get; }

    public byte Blue { get; }

    /// <summary>
    /// Whether light text reads better on the colour than dark text: its perceived brightness
    /// (0.299 R + 0.587 G + 0.114 B) is below half.
    /// </summary>
    public bool IsDarkColor => 0.299 * Red + 0.587 * Green + 0.114 * Blue < 128;

    /// <summary>
    /// Reads "#RGB", "#RRGGBB" or "#RRGGBBAA" (the alpha is ignored), with or without the "#".
    /// </summary>
    public static Color FromHtml(string html)
    {
        var hex = html?.Trim().TrimStart('#') ?? string.Empty;
        if (hex.Length == 3)
        {
            hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
        }

        if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex[..6], NumberStyles.HexNumber, null, out var rgb))
        {
            throw new FormatException($"'{html}' is not an HTML hex colour.");
        }

        return new Color((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
    }
}
