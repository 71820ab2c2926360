/*
 * Wraps MudTable with fixed settings: hover on, no striping, fixed header, no elevation and no
 * responsive breakpoint. The caller's items, filter, templates, row classes and row-click callback
 * are passed straight through. The table instance is captured in a field so the custom pager can
 * read its filtered item count and move between pages. When there are no rows, it shows an
 * empty-results image with two lines of message text instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Shared;

public class LegacyStandardTable<T> : ComponentBase
{
    /// <summary>
    /// Set by the reference capture in BuildRenderTree. RenderPager reads it for the filtered
    /// count, and PageChanged uses it to change the page.
    /// </summary>
    private MudTable<T>? _tableRef;

    [Parameter] public List<T> Items { get; set; } = new();
    [Parameter] public string? Search { get; set; }
    [Parameter] public int PageSize { get; set; } = 50;
    [Parameter] public bool Loading { get; set; }
    [Parameter] public bool Dense { get; set; }
    [Parameter] public bool Bordered { get; set; }
    [Parameter] public Func<T, bool>? Filter { get; set; }
    [Parameter] public RenderFragment? HeaderContent { get; set; }
    [Parameter] public RenderFragment<T>? RowTemplate { get; set; }
    [Parameter] public EventCallback<TableRowClickEventArgs<T>> OnRowClick { get; set; }
    [Parameter] public string? RowClass { get; set; }
    [Parameter] public Func<T, int, string>? RowClassFunc { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<MudTable<T>>(1);
        builder.AddAttribute(2, "Items", Items);
        builder.AddAttribute(3, "Hover", true);
        builder.AddAttribute(4, "Loading", Loading);
        builder.AddAttribute(5, "LoadingProgressColor", Color.Primary);
        builder.AddAttribute(6, "FixedHeader", true);
        builder.AddAttribute(7, "Elevation", 0);
        builder.AddAttribute(8, "RowsPerPage", PageSize);
        builder.AddAttribute(9, "Breakpoint", Breakpoint.None);
        builder.AddAttribute(10, "Filter", Filter);
        // Re-wraps the caller's callback with this component as receiver, so the table can raise
        // it.
        builder.AddAttribute(11, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<T>>(this, OnRowClick));
        builder.AddAttribute(12, "RowClass", RowClass);
        builder.AddAttribute(13, "HeaderContent", HeaderContent);
        builder.AddAttribute(14, "RowTemplate", RowTemplate);
        builder.AddAttribute(15, "RowClassFunc", RowClassFunc);
        builder.AddAttribute(16, "Dense", Dense);
        builder.AddAttribute(17, "Bordered", Bordered);
        builder.AddAttribute(18, "Striped", false);
        // The pager and no-records fragments use sequence numbers 20 to 26 and 28 to 44. These
        // ranges stay clear of the outer numbers 0 to 19 and 45.
        builder.AddAttribute(19, "PagerContent", (RenderFragment)RenderPager);
        builder.AddAttribute(27, "NoRecordsContent", (RenderFragment)RenderNoRecords);
        builder.AddComponentReferenceCapture(45, table => _tableRef = (MudTable<T>)table);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderPager(RenderTreeBuilder builder)
    {
        // Counts FilteredItems rather than Items, so the pager reflects the current Filter.
        var filteredCount = _tableRef!.FilteredItems.Count();
        // No pager is drawn when everything fits on one page. For example, 50 filtered rows with a
        // PageSize of 50 shows no pager.
        if (filteredCount <= PageSize)
        {
            return;
        }

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "d-flex justify-center");
        builder.OpenComponent<MudPagination>(22);
        // Ceiling division for the page count: 101 rows at 50 per page gives (100)/50+1 = 3, and
        // 100 rows gives 99/50+1 = 2.
        builder.AddAttribute(23, "Count", (filteredCount - 1) / PageSize + 1);
        builder.AddAttribute(24, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
        builder.AddAttribute(25, "Disabled", Loading);
        builder.AddAttribute(26, "Class", "py-4");
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Shown by MudTable as its NoRecordsContent when there are no rows to display.
    /// </summary>
    private void RenderNoRecords(RenderTreeBuilder builder)
    {
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "d-flex flex-column justify-center align-center gap-4 pt-16");
        builder.OpenElement(30, "img");
        // The ImagePath tuple holds the image source in Item1 and its alt text in Item2.
        builder.AddAttribute(31, "src", ImagePath.EmptySearchResultsCircle.Item1);
        builder.AddAttribute(32, "alt", ImagePath.EmptySearchResultsCircle.Item2);
        builder.CloseElement();

        builder.OpenComponent<MudText>(34);
        builder.AddAttribute(35, "Typo", Typo.h4);
        builder.AddAttribute(36, "Style", "Color: var(--web-storm);");
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddContent(38, Resource.NoResultsFound)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(40);
        builder.AddAttribute(41, "Typo", Typo.h5);
        builder.AddAttribute(42, "Style", "Color: var(--web-storm);");
        builder.AddAttribute(43, "ChildContent", (RenderFragment)(content => content.AddContent(44, Resource.TryAdjustingYourSearch)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void PageChanged(int pageNum)
    {
        // Turns the pager's page number into the table's zero-based index by subtracting one, so
        // page 1 goes to index 0.
        _tableRef?.NavigateTo(pageNum - 1);
    }
}
