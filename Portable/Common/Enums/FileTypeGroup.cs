/*
 * Groups of FileType that FileTypeGroupExtensions.GetFileTypes expands into their formats.
 */
namespace BriroBex.Portable.Common.Enums;

public enum FileTypeGroup
{
    Image,
    Audio,
    Video,
    Document,
    Archive
}
