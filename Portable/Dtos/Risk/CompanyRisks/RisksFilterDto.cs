/*
 * Filters, sorts and pages the risk list by search text, an optional recorded date range,
 * severities, properties, states and whether risk records are included.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using Portable.Dtos.Enums.Risk;

namespace Portable.Dtos.Risk.CompanyRisks;

public class RisksFilterDto
{
    public string SearchText { get; set; }
    public DateTime? MinRecordedUtc { get; set; }
    public DateTime? MaxRecordedUtc { get; set; }
    public List<RiskSeverity> SeverityRatings { get; set; }
    public List<long> PropertyIds { get; set; }
    public List<RiskMitigationState> States { get; set; }
    public bool ShouldIncludeRiskRecords { get; set; }
    public RisksSortColumn SortColumn { get; set; }
    public bool SortDescending { get; set; }
    public long Skip { get; set; }
    /// <summary>
    /// Nullable, unlike Skip, so the page size can be left unset.
    /// </summary>
    public long? Take { get; set; }
}
