/*
 * Holds one page of dismissed risk summaries with a total count.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk.CompanyRisks;

public class PaginatedDismissedRiskSummaryListDto
{
    public List<DismissedRiskSummaryDto> Items { get; set; }
    public int Total { get; set; }
}
