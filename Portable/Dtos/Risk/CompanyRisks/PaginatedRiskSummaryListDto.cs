/*
 * Holds one page of risk summaries, a total, and risk counts per status.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk.CompanyRisks;

public class PaginatedRiskSummaryListDto
{
    public List<RiskSummaryDto> Items { get; set; }
    public int Total { get; set; }
    public RiskCountPerStatusDto RiskCountPerStatusDto { get; set; }
}
