using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriroBex.Portable.Common.Enums;

namespace BriroBex.Portable.Common.Utils;

public static class FileUtils
{
    /// <summary>
    /// Whether the file name (or path) ends in the extension of one of the given formats, ignoring case.
    /// </summary>
    public static bool IsFileType(string fileName, params FileType[] types)
    {
        var extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.');
        return types.Any(t => string.Equals(Extension(t), extension, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The extensions of the formats, e.g. "pdf", or ".pdf" with the dot.
    /// </summary>
    public static IEnumerable<string> GetFileExtensions(IEnumerable<FileType> types, bool withDot) =>
        types.Select(t => (withDot ? "." : string.Empty) + Extension(t));

    /// <summary>
    /// A size in bytes in the largest fitting unit with up to one decimal, e.g. 1536 gives "1.5 KB".
    /// </summary>
    public static string BytesToString(long bytes)
    {
        string[] units = ["B", "KB", "MB", "GB", "TB"];
        double size = bytes;
        var unit = 0;
        while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
        {
            size /= 1024;
            unit++;
        }

        return $"{Math.Round(size, 1)} {units[unit]}";
    }

    private static string Extension(FileType type) =>
        type == FileType.SevenZip ? "7z" : type.ToString().ToLowerInvariant();
}
