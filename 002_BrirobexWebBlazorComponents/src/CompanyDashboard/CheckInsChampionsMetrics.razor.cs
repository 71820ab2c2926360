/*
 * Holds the parameters and handlers for a table of per-person check-in counts. Each sort handler
 * replaces Stats with a newly ordered list and passes it to the parent through StatsChanged, so
 * the parent's copy keeps the same order. Export clicks are simply forwarded upward.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos.CompanyDashboard;

namespace Brirobex.WebBlazor.Components.CompanyDashboard;

public partial class CheckInsChampionsMetrics
{
    [Parameter] public List<CheckInChampionStatDto> Stats { get; set; }
    [Parameter] public int TotalCheckIns { get; set; }
    [Parameter] public EventCallback<bool> ExportClicked { get; set; }
    [Parameter] public int PageSize { get; set; } = 5;

    [Parameter]
    public EventCallback<List<CheckInChampionStatDto>> StatsChanged { get; set; }

    private async Task SortByName(SortDirection direction)
    {
        // Any direction other than Ascending, None included, sorts descending. Names compare with
        // the default string comparer, which is culture-sensitive.
        Stats = direction == SortDirection.Ascending
            ? Stats.OrderBy(s => s.Name).ToList()
            : Stats.OrderByDescending(s => s.Name).ToList();

        await StatsChanged.InvokeAsync(Stats);
    }

    private async Task SortByEmail(SortDirection direction)
    {
        Stats = direction == SortDirection.Ascending
            ? Stats.OrderBy(s => s.Email).ToList()
            : Stats.OrderByDescending(s => s.Email).ToList();
        
        await StatsChanged.InvokeAsync(Stats);
    }

    private async Task SortByCheckInsCount(SortDirection direction)
    {
        Stats = direction == SortDirection.Ascending
            ? Stats.OrderBy(s => s.NumCheckIns).ToList()
            : Stats.OrderByDescending(s => s.NumCheckIns).ToList();

        await StatsChanged.InvokeAsync(Stats);
    }


    private Task OnExportClicked()
    {
        // The parameterless overload sends default(bool), so the parent always receives false.
        return ExportClicked.InvokeAsync();
    }
}
