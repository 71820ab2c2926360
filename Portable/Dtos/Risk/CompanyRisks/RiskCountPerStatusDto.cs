/*
 * Counts risk records and maps each mitigation state to a number of risks.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Portable.Dtos.Risk.CompanyRisks;

public class RiskCountPerStatusDto
{
    public int RiskRecordsCount { get; set; }
    public Dictionary<RiskMitigationState, int> RiskCountPerMitigationState { get; set; }
}
