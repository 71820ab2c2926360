/*
 * Summarises one risk for a list: id, title, type, severity, mitigation status, optional report
 * date and its property, with a flag that marks it as a risk record.
 */
using System;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;

namespace Portable.Dtos.Risk.CompanyRisks;

public class RiskSummaryDto
{
    public long Id { get; set; }
    public string Title { get; set; }
    public RiskType Type { get; set; }
    public RiskSeverity Severity { get; set; }
    public RiskMitigationState Status { get; set; }
    public bool IsRiskRecord { get; set; }
    public DateTime? DateReportedUtc { get; set; }
    public long PropertyId { get; set; }
    public string PropertyName { get; set; }
}
