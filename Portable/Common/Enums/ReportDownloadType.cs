/*
 * Report download formats: Csv is 0 and Pdf is 1.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ReportDownloadType
{
    Csv,
    Pdf
}
