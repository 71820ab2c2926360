/*
 * Maps a risk summary DTO to its display model, deriving the display status rather than copying
 * it. GetRiskDisplayStatus shows every summary flagged IsRiskRecord as Pending, whatever its
 * Status. Otherwise each of the four mitigation states maps to the display value of the same name.
 */
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Risks;
using BriroBex.Portable.Common.DataEnums.Risks;
using Portable.Dtos.Risk.CompanyRisks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class RiskSummaryModelExtensions
{
    public static RiskSummaryModel ToModel(this RiskSummaryDto dto)
    {
        return new RiskSummaryModel
        {
            Id = dto.Id,
            Title = dto.Title,
            Type = dto.Type,
            Severity = dto.Severity,
            Status = GetRiskDisplayStatus(dto),
            IsRiskRecord = dto.IsRiskRecord,
            DateReportedUtc = dto.DateReportedUtc,
            PropertyId = dto.PropertyId,
            PropertyName = dto.PropertyName
        };
    }

    private static RiskDisplayStatusEnum GetRiskDisplayStatus(RiskSummaryDto riskSummaryDto)
    {
        if (riskSummaryDto.IsRiskRecord)
        {
            //Summary is a risk report - a report is always 'Pending' (not mitigated)
            return RiskDisplayStatusEnum.Pending;
        }
        
        switch (riskSummaryDto.Status)
        {
            case RiskMitigationState.Unmitigated:
                return RiskDisplayStatusEnum.Unmitigated;
            case RiskMitigationState.Mitigating:
                return RiskDisplayStatusEnum.Mitigating;
            case RiskMitigationState.Minimised:
                return RiskDisplayStatusEnum.Minimised;
            case RiskMitigationState.Eliminated:
                return RiskDisplayStatusEnum.Eliminated;
            // Any status outside the four known states falls back to Pending instead of throwing,
            // so an unexpected value still displays.
            default:
                return RiskDisplayStatusEnum.Pending;
        }
    }
}
