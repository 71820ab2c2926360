/*
 * Copies a dismissed-risk summary into its component model field by field, including when the risk
 * was dismissed and why.
 */
using Brirobex.WebBlazor.Components.Models.Risks;
using Portable.Dtos.Risk.CompanyRisks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class DismissedRiskSummaryModelExtensions
    {
        public static DismissedRiskSummaryModel ToModel(this DismissedRiskSummaryDto dto)
        {
            return new DismissedRiskSummaryModel
            {
                Id = dto.Id,
                Title = dto.Title,
                Type = dto.Type,
                DateReportedUtc = dto.DateReportedUtc,
                PropertyId = dto.PropertyId,
                PropertyName = dto.PropertyName,
                DismissedOnUtc = dto.DismissedOnUtc,
                DismissReason = dto.DismissReason,
                DismissedBy = BasicUserProfileDtoExtensions.ToModel(dto.DismissedBy),
            };
        }
    }
}
