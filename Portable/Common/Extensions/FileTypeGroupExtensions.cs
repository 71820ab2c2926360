/*
 * Maps each FileTypeGroup to its FileType formats through a single switch. A value outside the
 * five named groups gives an empty list. Each of the 34 FileType values appears in exactly one
 * group.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace BriroBex.Portable.Common.Extensions;

/// <summary>
/// A FileType added to the enum must also be added to one group here, or no group will list it.
/// </summary>
public static class FileTypeGroupExtensions
{
    /// <summary>
    /// The file formats that make up the group.
    /// </summary>
    public static IReadOnlyList<FileType> GetFileTypes(this FileTypeGroup group) => group switch
    {
        FileTypeGroup.Image => [FileType.Jpg, FileType.Jpeg, FileType.Png, FileType.Gif, FileType.Bmp, FileType.Webp, FileType.Heic, FileType.Svg],
        FileTypeGroup.Audio => [FileType.Mp3, FileType.Wav, FileType.M4a, FileType.Aac, FileType.Ogg],
        FileTypeGroup.Video => [FileType.Mp4, FileType.Mov, FileType.Avi, FileType.Webm, FileType.Mkv],
        FileTypeGroup.Archive => [FileType.Zip, FileType.Rar, FileType.SevenZip, FileType.Tar, FileType.Gz],
        FileTypeGroup.Document => [FileType.Pdf, FileType.Doc, FileType.Docx, FileType.Xls, FileType.Xlsx, FileType.Csv, FileType.Txt, FileType.Rtf, FileType.Odt, FileType.Ppt, FileType.Pptx],
        _ => []
    };
}
