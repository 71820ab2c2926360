/*
 * Shows unmanaged risks per property: a header line with the total and, when there are rows, a
 * menu with an export action, followed by a paged table of name, address and risk count. Clicking
 * a column's sort label calls one of three sort methods. Each reorders Stats into a new list and
 * hands it to the parent through StatsChanged. The export item only raises ExportClicked, and the
 * parent's handler does the exporting. Stats must be non-null when rendering, since Any() is
 * called on it directly.
 */
namespace Brirobex.WebBlazor.Components.CompanyDashboard;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

using Portable.Dtos.CompanyDashboard;

public class UnmanagedRiskMetrics : ComponentBase
{
    /// <summary>
    /// Each sort method replaces this with a new ordered list rather than sorting in place, and
    /// that new list is what StatsChanged carries back.
    /// </summary>
    [Parameter]
    public List<UnmanagedRiskStatDto> Stats { get; set; }

    [Parameter]
    public int TotalRisks { get; set; }

    [Parameter]
    public EventCallback<bool> ExportClicked { get; set; }

    /// <summary>
    /// The Stats/StatsChanged pair follows Blazor's naming for two-way binding, so a parent can
    /// bind Stats and receive each reordered list.
    /// </summary>
    [Parameter]
    public EventCallback<List<UnmanagedRiskStatDto>> StatsChanged { get; set; }

    /// <summary>
    /// Rows per page handed to the table; 5 when the parent sets nothing.
    /// </summary>
    [Parameter]
    public int PageSize { get; set; } = 5;

    // Method to handle sorting by name
    private async Task SortByName(SortDirection direction)
    {
        // Ascending orders by PropertyName. Any other direction, including SortDirection.None,
        // falls through to the descending branch.
        if (direction == SortDirection.Ascending)
        {
            Stats = Stats.OrderBy(s => s.PropertyName).ToList();
        }
        else
        {
            Stats = Stats.OrderByDescending(s => s.PropertyName).ToList();
        }

        // Notify the parent component of the change
        await StatsChanged.InvokeAsync(Stats);
    }

    // Method to handle sorting by address
    private async Task SortByAddress(SortDirection direction)
    {
        // Same rule as the name sort, keyed on PropertyAddress: only Ascending sorts upward and
        // every other direction sorts downward.
        if (direction == SortDirection.Ascending)
        {
            Stats = Stats.OrderBy(s => s.PropertyAddress).ToList();
        }
        else
        {
            Stats = Stats.OrderByDescending(s => s.PropertyAddress).ToList();
        }

        // Notify the parent component of the change
        await StatsChanged.InvokeAsync(Stats);
    }

    // Method to handle sorting by risks count
    private async Task SortByRisksCount(SortDirection direction)
    {
        // OrderBy and OrderByDescending are stable, so equal counts keep their current relative
        // order. Sorting by name and then by count leaves rows with the same count in name order.
        if (direction == SortDirection.Ascending)
        {
            Stats = Stats.OrderBy(s => s.NumUnmanagedRisks).ToList();
        }
        else
        {
            Stats = Stats.OrderByDescending(s => s.NumUnmanagedRisks).ToList();
        }

        // Notify the parent component of the change
        await StatsChanged.InvokeAsync(Stats);
    }

    /// <summary>
    /// EventCallback&lt;bool&gt;.InvokeAsync with no argument passes default(bool), so the handler
    /// always receives false here.
    /// </summary>
    private Task OnExportClicked()
    {
        return this.ExportClicked.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-wrap w100 justify-space-between align-center");

        builder.OpenComponent<BrirobexText>(2);
        builder.AddComponentParameter(3, "Size", FontSize.Large);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(total =>
        {
            // The line reads as the localized Total label, ": ", then TotalRisks. TotalRisks is
            // shown as passed in, not summed from Stats.
            total.AddContent(5, Resource.Total);
            total.AddContent(6, ": ");
            total.AddContent(7, TotalRisks);
        }));
        builder.CloseComponent();

        // The menu, and with it the export action, appears only when Stats has at least one row.
        if (Stats.Any())
        {
            builder.OpenComponent<BrirobexMenu>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<BrirobexMenuItem>(10);
                // Creating the callback with this as receiver makes Blazor re-render this
                // component after the handler. The mouse event args are dropped because
                // OnExportClicked takes no parameters.
                menu.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnExportClicked));
                menu.AddAttribute(12, "ChildContent", (RenderFragment)(item => item.AddContent(13, Resource.Export)));
                menu.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();

        builder.OpenComponent<LegacyStandardTable<UnmanagedRiskStatDto>>(15);
        builder.AddComponentParameter(16, "Items", Stats);
        builder.AddComponentParameter(17, "Dense", true);
        builder.AddComponentParameter(18, "Bordered", false);
        builder.AddComponentParameter(19, "PageSize", PageSize);
        builder.AddAttribute(20, "HeaderContent", (RenderFragment)RenderHeader);
        // RowTemplate is a RenderFragment<T>: for each item the table supplies, the lambda returns
        // a fragment that calls RenderRow with that row's builder and stat.
        builder.AddAttribute(45, "RowTemplate", (RenderFragment<UnmanagedRiskStatDto>)(stat => row => RenderRow(row, stat)));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(21);
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UnmanagedRiskStatDto>>(23);
            // SortBy gives the label its column key, and SortDirectionChanged routes each
            // direction change to SortByName, which reorders Stats and notifies the parent.
            header.AddComponentParameter(24, "SortBy", new Func<UnmanagedRiskStatDto, object>(s => s.PropertyName));
            header.AddComponentParameter(25, "SortDirectionChanged", EventCallback.Factory.Create<SortDirection>(this, SortByName));
            header.AddAttribute(26, "ChildContent", (RenderFragment)(label => label.AddContent(27, Resource.NameHeader)));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(29);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UnmanagedRiskStatDto>>(31);
            header.AddComponentParameter(32, "SortBy", new Func<UnmanagedRiskStatDto, object>(s => s.PropertyAddress));
            header.AddComponentParameter(33, "SortDirectionChanged", EventCallback.Factory.Create<SortDirection>(this, SortByAddress));
            header.AddAttribute(34, "ChildContent", (RenderFragment)(label => label.AddContent(35, Resource.Address)));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(37);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UnmanagedRiskStatDto>>(39);
            header.AddComponentParameter(40, "SortBy", new Func<UnmanagedRiskStatDto, object>(s => s.NumUnmanagedRisks));
            header.AddComponentParameter(41, "SortDirectionChanged", EventCallback.Factory.Create<SortDirection>(this, SortByRisksCount));
            // Only the count column sets an initial direction, and it is Descending.
            header.AddComponentParameter(42, "InitialDirection", SortDirection.Descending);
            header.AddAttribute(43, "ChildContent", (RenderFragment)(label => label.AddContent(44, Resource.Total)));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static because it reads only the stat passed in, never component state. It emits three cells
    /// in the header's order: name, address, count.
    /// </summary>
    private static void RenderRow(RenderTreeBuilder builder, UnmanagedRiskStatDto stat)
    {
        builder.OpenComponent<MudTd>(46);
        builder.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, stat.PropertyName)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(50);
        builder.AddAttribute(51, "ChildContent", (RenderFragment)(cell => cell.AddContent(52, stat.PropertyAddress)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(54);
        builder.AddAttribute(55, "ChildContent", (RenderFragment)(cell => cell.AddContent(56, stat.NumUnmanagedRisks)));
        builder.CloseComponent();
    }
}
