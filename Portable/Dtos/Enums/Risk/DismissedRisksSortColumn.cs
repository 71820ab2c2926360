/*
 * Columns by which the dismissed risks list can be sorted.
 */
namespace Portable.Dtos.Enums.Risk;

public enum DismissedRisksSortColumn
{
    Title,
    DateReportedUtc,
    PropertyName,
    DismissedBy,
    DismissedOnUtc
}
