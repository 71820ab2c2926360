/*
 * Export formats, numbered 0 Excel to 4 CombinedExcelFile in declared order.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ExportFileType
{
    Excel,
    Csv,
    Pdf,
    IndividualExcelFile,
    CombinedExcelFile
}
