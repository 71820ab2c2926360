/*
 * Maps a page of dismissed risk summaries to its model. Each item is converted with its own
 * ToModel extension into a new list, and Total is copied as is.
 */
using Brirobex.WebBlazor.Components.Models.Risks;
using Portable.Dtos.Risk.CompanyRisks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PaginatedDismissedRiskSummaryListDtoExtensions
{
    public static PaginatedDismissedRiskSummaryListModel ToModel(this PaginatedDismissedRiskSummaryListDto dto)
    {
        return new PaginatedDismissedRiskSummaryListModel
        { 
            Items = dto.Items.Select(r => r.ToModel()).ToList(), 
            Total = dto.Total
        };
    }
}
