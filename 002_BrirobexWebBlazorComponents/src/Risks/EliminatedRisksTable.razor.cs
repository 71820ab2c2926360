/*
 * Shows one page at a time of a property's risks in the Eliminated state, fetching each page from
 * the risk service instead of holding every row. The render tree is built by hand: a table for the
 * current page, plus a pager that appears only when the total count exceeds the page size. The
 * first page loads during initialization, and the pager's selection change calls the same loader.
 * The loader sets the loading flag, re-renders, fetches the rows and total count, then re-renders
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Tables;
using BriroBex.Portable.Common.DataEnums.Risks;
using Portable.Dtos.Risk;

namespace Brirobex.WebBlazor.Components.Risks;

public class EliminatedRisksTable : ComponentBase
{
    private List<RiskDto> _currentPageRisks = new();
    /// <summary>
    /// Total number of eliminated risks across all pages, as reported by the service; it decides
    /// the page count and whether the pager is shown.
    /// </summary>
    private int _riskCount;
    private int _currentPage = 1;
    /// <summary>
    /// Serves both as the fetch limit sent to the service and as the table's page size.
    /// </summary>
    private int _pageSize = 50;
    private bool _loading;

    [Parameter]
    public long PropertyId { get; set; }


    [Inject] private IPropertyRiskService PropertyRiskService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "table-container");
        builder.OpenComponent<StandardTable<RiskDto>>(2);
        builder.AddComponentParameter(3, "Items", _currentPageRisks);
        builder.AddComponentParameter(4, "Loading", _loading);
        builder.AddComponentParameter(5, "PageSize", _pageSize);
        builder.AddComponentParameter(6, "Heading", Resource.EliminatedRisks);
        builder.AddComponentParameter(7, "HeaderContent", (RenderFragment)BuildHeader);
        builder.AddComponentParameter(8, "DataEmptyStateContent", (RenderFragment)BuildEmptyState);
        builder.AddComponentParameter(9, "RowTemplate", (RenderFragment<RiskDto>)(risk => row => BuildRow(row, risk)));
        builder.CloseComponent();
        // The pager appears only when there is more than one page: 50 risks at size 50 show none,
        // and 51 show one.
        if (_riskCount > _pageSize)
        {
            builder.OpenComponent<MudPagination>(10);
            // Ceiling division: 101 risks at size 50 give (101 + 49) / 50 = 3 pages.
            builder.AddComponentParameter(11, "Count", (_riskCount + _pageSize - 1) / _pageSize);
            builder.AddComponentParameter(12, "Selected", _currentPage);
            // The chosen page number goes straight to LoadPageData, which also stores it in
            // _currentPage.
            builder.AddComponentParameter(13, "SelectedChanged", EventCallback.Factory.Create<int>(this, LoadPageData));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    private static void BuildHeader(RenderTreeBuilder builder)
    {
        AddSortableHeader(builder, 0, x => x.Title, Resource.Risk);
        AddSortableHeader(builder, 1, x => x.Description, Resource.Description);
        // Only the date column has a starting sort direction, newest first.
        AddSortableHeader(builder, 2, x => x.LastModifiedInPropertyTime, Resource.Date, SortDirection.Descending);
        // Sorts by the first checkbox's name, which is null for a risk with no checkboxes.
        AddSortableHeader(builder, 3, x => x.ManagementActions.Checkboxes.FirstOrDefault()?.Name, Resource.StepsToTake);
    }

    private static void AddSortableHeader(RenderTreeBuilder builder, int region, Func<RiskDto, object> sortBy, string label, SortDirection? initialDirection = null)
    {
        // A region per header gives each one its own sequence numbers, so the inner 0 to 3 can
        // repeat across calls.
        builder.OpenRegion(region);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<RiskDto>>(0);
            header.AddComponentParameter(1, "SortBy", sortBy);
            // When no direction is given, the parameter is left out and the sort label keeps its
            // own default.
            if (initialDirection.HasValue)
            {
                header.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
            }
            header.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            header.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void BuildEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        builder.AddComponentParameter(1, "Heading", Resource.ThereAreNoEliminatedRisks);
        builder.CloseComponent();
    }

    private static void BuildRow(RenderTreeBuilder builder, RiskDto risk)
    {
        AddCell(builder, 0, "width: 20%", cell =>
        {
            cell.OpenElement(0, "b");
            cell.AddContent(1, risk.Title);
            cell.CloseElement();
        });
        AddCell(builder, 1, "width: 30%", cell => cell.AddContent(0, risk.Description));
        AddCell(builder, 2, null, cell =>
        {
            cell.AddContent(0, risk.LastModifiedInPropertyTime.ToShortDateString());
            // Puts the date and the time on separate lines within the cell.
            cell.AddMarkupContent(1, "<br>");
            cell.AddContent(2, risk.LastModifiedInPropertyTime.ToShortTimeString());
        });
        AddCell(builder, 3, null, cell =>
        {
            // Each checkbox name goes on its own line, and a risk with no checkboxes leaves the
            // cell empty.
            foreach (var checkbox in risk.ManagementActions.Checkboxes)
            {
                cell.AddContent(0, checkbox.Name);
                cell.AddMarkupContent(1, "<br>");
            }
        });
    }

    private static void AddCell(RenderTreeBuilder builder, int region, string? style, RenderFragment content)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<MudTd>(0);
        // A null style adds no Style parameter at all, rather than an empty one.
        if (style != null)
        {
            builder.AddComponentParameter(1, "Style", style);
        }
        builder.AddAttribute(2, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // The page number starts at 1, so the first page is fetched here.
        await LoadPageData(1);
    }


    private async Task LoadPageData(int selected)
    {
        _loading = true;
        _currentPage = selected;
        // This first render shows the loading state before the service call is awaited.
        await InvokeAsync(StateHasChanged);
        // For example, page 3 at size 50 skips 100 risks.
        var skip = (_currentPage - 1) * _pageSize;
        var result = await PropertyRiskService.GetRisks(PropertyId, skip, _pageSize, new[] { RiskMitigationState.Eliminated });
        _currentPageRisks = result.Risks;
        _riskCount = result.RiskCount;
        _loading = false;
        // This second render shows the new rows, and the pager if the count now needs one.
        await InvokeAsync(StateHasChanged);
        
    }
}
