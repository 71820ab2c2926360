/*
 * Holds a page of risk reports together with a report count.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk;

public class PaginatedRiskReportsDto
{
    public List<RiskReportDto> RiskReports { get; set; }
    public int RiskReportCount { get; set; }
}
