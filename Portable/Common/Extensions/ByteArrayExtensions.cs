using BriroBex.Portable.Common.Utils;

namespace BriroBex.Portable.Common.Extensions;

public static class ByteArrayExtensions
{
    /// <summary>
    /// A size in bytes made readable, e.g. 1536 gives "1.5 KB".
    /// </summary>
    public static string PrettifyFileSize(long bytes) => FileUtils.BytesToString(bytes);
}
