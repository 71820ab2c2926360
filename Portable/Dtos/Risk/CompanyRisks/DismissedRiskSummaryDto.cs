/*
 * Summarises a dismissed risk: its id, title, type, optional report date and property, when and
 * why it was dismissed, and a basic profile of who dismissed it.
 */
using System;
using BriroBex.Portable.Common.DataEnums.Risks;
using Portable.Dtos.User;

namespace Portable.Dtos.Risk.CompanyRisks;

public class DismissedRiskSummaryDto
{
    public long Id { get; set; }
    public string Title { get; set; }
    public RiskType Type { get; set; }
    public DateTime? DateReportedUtc { get; set; }
    public long PropertyId { get; set; }
    public string PropertyName { get; set; }
    public DateTime DismissedOnUtc { get; set; }
    public string DismissReason { get; set; }
    public BasicUserProfileDto DismissedBy { get; set; }
}
