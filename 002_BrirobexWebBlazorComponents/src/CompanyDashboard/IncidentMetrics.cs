/*
 * Renders a per-property incident table. A header row shows the supplied total and, when there are
 * rows, a menu with an export item. Below it is a paged table with name, address and count
 * columns, filled from Stats. Clicking a column's sort label calls the matching sort method, which
 * assigns a newly ordered list to Stats and passes it to StatsChanged so the owner can keep that
 * order. Export clicks are forwarded to ExportClicked, and Stats must be non-null before the first
 * render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.CompanyDashboard;

namespace Brirobex.WebBlazor.Components.CompanyDashboard;

public class IncidentMetrics : ComponentBase
{
    /// <summary>
    /// Row source for both the table and the sort methods. Each sort assigns a fresh list here
    /// rather than reordering the caller's list in place, so the caller's own list keeps its order
    /// until it takes the one sent through StatsChanged.
    /// </summary>
    [Parameter]
    public List<IncidentStatDto> Stats { get; set; }
    
    /// <summary>
    /// Displayed as is after the total label and not counted from Stats, so it can exceed the rows
    /// shown, e.g. 120 while the table page holds 5.
    /// </summary>
    [Parameter]
    public long TotalIncidents { get; set; }
    
    /// <summary>
    /// Typed as bool, but the only invocation, in OnExportClicked, passes no argument, so handlers
    /// receive false from this component.
    /// </summary>
    [Parameter]
    public EventCallback<bool> ExportClicked { get; set; }
    
    /// <summary>
    /// Receives the reordered list after every column sort. With no handler the new order still
    /// holds locally, but a later parent render that passes its own list back replaces it.
    /// </summary>
    [Parameter]
    public EventCallback<List<IncidentStatDto>> StatsChanged { get; set; }

    /// <summary>
    /// Rows per table page, handed straight to the table; 5 unless the owner sets it.
    /// </summary>
    [Parameter]
    public int PageSize { get; set; } = 5;
    
    /// <summary>
    /// Ascending sorts up by PropertyName and any other direction value falls to descending.
    /// OrderBy is stable, so rows with equal names keep the relative order they had before the
    /// click.
    /// </summary>
    async Task SortByName(SortDirection direction)
    {
        Stats = direction switch
        {
            SortDirection.Ascending => Stats.OrderBy(s => s.PropertyName)
                .ToList(),
            _ => Stats.OrderByDescending(s => s.PropertyName)
                .ToList()
        };

        await StatsChanged.InvokeAsync(Stats);
    }

    /// <summary>
    /// Same pattern keyed on PropertyAddress; the new list must be assigned before StatsChanged
    /// fires so the owner receives the sorted list, not the old one.
    /// </summary>
    async Task SortByAddress(SortDirection direction)
    {
        Stats = direction switch
        {
            SortDirection.Ascending => Stats.OrderBy(s => s.PropertyAddress)
                .ToList(),
            _ => Stats.OrderByDescending(s => s.PropertyAddress)
                .ToList()
        };

        await StatsChanged.InvokeAsync(Stats);
    }

    /// <summary>
    /// Sorts on the numeric NumIncidents, so counts 3, 12, 7 ascending become 3, 7, 12 rather than
    /// a text order.
    /// </summary>
    async Task SortByIncidentsCount(SortDirection direction)
    {
        Stats = direction switch
        {
            SortDirection.Ascending => Stats.OrderBy(s => s.NumIncidents)
                .ToList(),
            _ => Stats.OrderByDescending(s => s.NumIncidents)
                .ToList()
        };

        await StatsChanged.InvokeAsync(Stats);
    }

    /// <summary>
    /// The integer passed to each builder call is a sequence number that Blazor's diffing uses to
    /// match output between renders. Each must stay a fixed literal that is unique within this
    /// method, including inside the nested fragments.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex flex-wrap w100 justify-space-between align-center");
            __builder.OpenComponent<BrirobexText>(2);
            __builder.AddComponentParameter(3, "Size", FontSize.Large);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(5, Resource.Total);
                __builder2.AddContent(6, ": ");
                __builder2.AddContent(7, TotalIncidents);
            }
            ));
            __builder.CloseComponent();
            // The export menu appears only when Stats holds at least one row; an empty list shows
            // just the total, and a null Stats throws here.
            if (Stats.Any())
            {
                __builder.OpenComponent<BrirobexMenu>(8);
                __builder.AddAttribute(9, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<BrirobexMenuItem>(10);
                    // The handler takes no parameters, so the click's MouseEventArgs are dropped.
                    // Passing this as receiver makes this component re-render after the handler
                    // finishes.
                    __builder2.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnExportClicked));
                    __builder2.AddAttribute(12, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(13, Resource.Export);
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\r\n\r\n");
            __builder.OpenComponent<LegacyStandardTable<IncidentStatDto>>(15);
            // After a sort, the re-render triggered by the sort callback hands the newly assigned
            // list to the table.
            __builder.AddComponentParameter(16, "Items", Stats);
            __builder.AddComponentParameter(17, "Dense", (object)true);
            __builder.AddComponentParameter(18, "Bordered", (object)false);
            __builder.AddComponentParameter(19, "PageSize", PageSize);
            __builder.AddAttribute(20, "HeaderContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudTh>(21);
                __builder2.AddAttribute(22, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudTableSortLabel<IncidentStatDto>>(23);
                    // SortBy only gives the label a key selector; the actual reordering of Stats
                    // is done by SortByName through SortDirectionChanged.
                    __builder3.AddComponentParameter(24, "SortBy", (System.Func<IncidentStatDto, object>)((s) => s.PropertyName));
                    __builder3.AddComponentParameter(25, "SortDirectionChanged", EventCallback.Factory.Create<MudBlazor.SortDirection>(this, SortByName));
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(27, Resource.NameHeader);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(28, "\r\n        ");
                __builder2.OpenComponent<MudTh>(29);
                __builder2.AddAttribute(30, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudTableSortLabel<IncidentStatDto>>(31);
                    __builder3.AddComponentParameter(32, "SortBy", (System.Func<IncidentStatDto, object>)((s) => s.PropertyAddress));
                    __builder3.AddComponentParameter(33, "SortDirectionChanged", EventCallback.Factory.Create<MudBlazor.SortDirection>(this, SortByAddress));
                    __builder3.AddAttribute(34, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(35, Resource.Address);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(36, "\r\n        ");
                __builder2.OpenComponent<MudTh>(37);
                __builder2.AddAttribute(38, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudTableSortLabel<IncidentStatDto>>(39);
                    __builder3.AddComponentParameter(40, "SortBy", (System.Func<IncidentStatDto, object>)((s) => s.NumIncidents));
                    __builder3.AddComponentParameter(41, "SortDirectionChanged", EventCallback.Factory.Create<MudBlazor.SortDirection>(this, SortByIncidentsCount));
                    // Only the count column starts marked descending, the same direction the
                    // default branch of SortByIncidentsCount produces.
                    __builder3.AddComponentParameter(42, "InitialDirection", (object)MudBlazor.SortDirection.Descending);
                    __builder3.AddAttribute(43, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        // The count column reuses the Total resource string as its header text.
                        __builder4.AddContent(44, Resource.Total);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Rendered once per displayed item, with context as that row's DTO. The three cells
            // must stay in the same order as the three header cells above, or values land under
            // the wrong headings.
            __builder.AddAttribute(45, "RowTemplate", (RenderFragment<IncidentStatDto>)((context) => (__builder2) =>
            {
                __builder2.OpenComponent<MudTd>(46);
                __builder2.AddAttribute(47, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(48, context.PropertyName);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(49, "\r\n        ");
                __builder2.OpenComponent<MudTd>(50);
                __builder2.AddAttribute(51, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(52, context.PropertyAddress);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(53, "\r\n        ");
                __builder2.OpenComponent<MudTd>(54);
                __builder2.AddAttribute(55, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(56, context.NumIncidents);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// Returns the owner's task rather than awaiting it, so the menu item's callback completes when
    /// the owner's export handler does.
    /// </summary>
    private Task OnExportClicked()
    {
        return ExportClicked.InvokeAsync();
    }
}
