/*
 * Turns the risks filter form into the request DTO, adding the sort and paging arguments.
 */
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Risks;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class RisksFilterModelExtensions
{
    public static RisksFilterDto ToDto(this RisksFilterModel model, RisksSortColumn sortColumn, bool sortDescending,
        long skip, long? take)
    {
        // The end date is moved on a day so records from anywhere on the end day fall before the
        // max bound: an end of the 3rd gives midnight of the 4th, then converted to UTC.
        var dto = new RisksFilterDto
        {
            SearchText = model.SearchText,
            MinRecordedUtc = model.DateRange.Start?.ToUniversalTime(),
            MaxRecordedUtc = model.DateRange.End?.AddDays(1).ToUniversalTime(),
            SeverityRatings = model.SeverityRatings,
            PropertyIds = model.PropertyIds,
            SortColumn = sortColumn,
            SortDescending = sortDescending,
            Skip = skip,
            Take = take
        };

        var states = new List<RiskMitigationState>();

        foreach (var s in model.Statuses)
        {
            // Pending is not a mitigation state, so it sets the risk-records flag instead of
            // adding a state; GetMitigationState would throw on it.
            if (s == RiskDisplayStatusEnum.Pending)
            {
                dto.ShouldIncludeRiskRecords = true;
                continue;
            }

            states.Add(s.GetMitigationState());
        }

        dto.States = states;

        return dto;
    }
}
