using System;
using System.Collections.Generic;
using System.Linq;

namespace BriroBex.Portable.Common.Constants;

/// <summary>
/// The colours a task can be given, as hex codes; each has a map pin image named after it.
/// </summary>
public static class TaskColors
{
    private const string Default = "#00A8E1";

    public static readonly IReadOnlyList<string> All =
    [
        Default, "#1B998B", "#7BC950", "#F2C14E", "#F78154", "#E4572E", "#C2185B", "#8E44AD", "#3F51B5", "#5D6D7E"
    ];

    /// <summary>
    /// The pin image for a colour, e.g. "#E4572E" gives "{folder}/task_pin_e4572e.{extension}". A colour
    /// without a pin (or none) gets the default colour's pin.
    /// </summary>
    public static string GetPinPathForColor(string hexColor, string folder, string extension)
    {
        var color = All.FirstOrDefault(c => string.Equals(c, hexColor?.Length > 7 ? hexColor[..7] : hexColor,
            StringComparison.OrdinalIgnoreCase)) ?? Default;
        return $"{folder}/task_pin_{color.TrimStart('#').ToLowerInvariant()}.{extension}";
    }
}
