namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// File formats by extension; the lower-case name is the extension, except SevenZip ("7z").
/// </summary>
public enum FileType
{
    Jpg,
    Jpeg,
    Png,
    Gif,
    Bmp,
    Webp,
    Heic,
    Svg,
    Mp3,
    Wav,
    M4a,
    Aac,
    Ogg,
    Mp4,
    Mov,
    Avi,
    Webm,
    Mkv,
    Zip,
    Rar,
    SevenZip,
    Tar,
    Gz,
    Pdf,
    Doc,
    Docx,
    Xls,
    Xlsx,
    Csv,
    Txt,
    Rtf,
    Odt,
    Ppt,
    Pptx
}
