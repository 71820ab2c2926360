/*
 * Maps a page of risk summaries to its model. Each item is converted with its ToModel extension
 * into a new list, and Total is copied unchanged.
 */
using Brirobex.WebBlazor.Components.Models.Risks;
using Portable.Dtos.Risk.CompanyRisks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PaginatedRiskSummaryListDtoExtensions
{
    public static PaginatedRiskSummaryListModel ToModel(this PaginatedRiskSummaryListDto dto)
    {
        return new PaginatedRiskSummaryListModel
        { 
            Items = dto.Items.Select(r => r.ToModel()).ToList(), 
            Total = dto.Total
        };
    }
}
