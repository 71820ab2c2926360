/*
 * Columns by which the risks list can be sorted.
 */
namespace Portable.Dtos.Enums.Risk;

public enum RisksSortColumn
{
    RiskId,
    Title,
    DateReported,
    Severity,
    Property,
    Status
}
