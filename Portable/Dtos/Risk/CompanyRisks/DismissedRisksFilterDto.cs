/*
 * Pages dismissed risks with Skip and Take, sorted by one column in either direction.
 */
using Portable.Dtos.Enums.Risk;

namespace Portable.Dtos.Risk.CompanyRisks;

public class DismissedRisksFilterDto
{
    public int Skip { get; set; }
    public int Take { get; set; }
    public DismissedRisksSortColumn SortColumn { get; set; }
    public bool SortDescending { get; set; }
}
