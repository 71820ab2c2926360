/*
 * Renders incident counts grouped by type. A header row shows the supplied total and, when rows
 * exist, an export menu item, followed by a paged two-column table of type and count. Each sort
 * label's direction change calls a sort method that assigns a freshly ordered list to Stats and
 * hands it to StatsChanged. The component then re-renders with that list, and export clicks go
 * straight to ExportClicked. Stats must be non-null before the first render.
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

public class IncidentTypeMetrics : ComponentBase
{
    /// <summary>
    /// Feeds the table and both sort methods; sorting replaces this reference with a new list and
    /// leaves the caller's list untouched.
    /// </summary>
    [Parameter]
    public List<IncidentTypeStatDto> Stats { get; set; }
    
    /// <summary>
    /// Displayed next to the total label as given and not derived from the rows in Stats.
    /// </summary>
    [Parameter]
    public long TotalIncidents { get; set; }
    
    /// <summary>
    /// The only invocation passes no argument, so handlers receive false.
    /// </summary>
    [Parameter]
    public EventCallback<bool> ExportClicked { get; set; }
    
    /// <summary>
    /// Gets the reordered list after each sort; a parent render passing its old list back undoes
    /// the local order.
    /// </summary>
    [Parameter]
    public EventCallback<List<IncidentTypeStatDto>> StatsChanged { get; set; }

    /// <summary>
    /// Forwarded to the table as its page size; defaults to 5.
    /// </summary>
    [Parameter]
    public int PageSize { get; set; } = 5;

    /// <summary>
    /// Ascending sorts up by Type using the default comparer for its type; every other direction
    /// value sorts descending. Ties keep their prior relative order because OrderBy is stable.
    /// </summary>
    async Task SortByIncidentType(SortDirection direction)
    {
        Stats = direction switch
        {
            SortDirection.Ascending => Stats.OrderBy(s => s.Type)
                .ToList(),
            _ => Stats.OrderByDescending(s => s.Type)
                .ToList()
        };

        await StatsChanged.InvokeAsync(Stats);
    }

    /// <summary>
    /// Numeric ordering on NumIncidents, so counts 3, 12, 7 sorted descending become 12, 7, 3.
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
    /// Sequence numbers in these builder calls must remain fixed literals, unique within this
    /// method, so Blazor's diffing can match output across renders.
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
            // An empty Stats hides the export menu and leaves only the total; a null Stats throws
            // here.
            if (Stats.Any())
            {
                __builder.OpenComponent<BrirobexMenu>(8);
                __builder.AddAttribute(9, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<BrirobexMenuItem>(10);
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
            __builder.OpenComponent<LegacyStandardTable<IncidentTypeStatDto>>(15);
            // After a sort callback the component re-renders, so the table receives whichever list
            // Stats now references.
            __builder.AddComponentParameter(16, "Items", Stats);
            __builder.AddComponentParameter(17, "Dense", (object)true);
            __builder.AddComponentParameter(18, "Bordered", (object)false);
            __builder.AddComponentParameter(19, "PageSize", PageSize);
            __builder.AddAttribute(20, "HeaderContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudTh>(21);
                __builder2.AddAttribute(22, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudTableSortLabel<IncidentTypeStatDto>>(23);
                    // SortBy supplies the label's key only; the reordering of Stats comes from
                    // SortByIncidentType via SortDirectionChanged.
                    __builder3.AddComponentParameter(24, "SortBy", (System.Func<IncidentTypeStatDto, object>)((s) => s.Type));
                    __builder3.AddComponentParameter(25, "SortDirectionChanged", EventCallback.Factory.Create<MudBlazor.SortDirection>(this, SortByIncidentType));
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(27, Resource.Type);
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
                    __builder3.OpenComponent<MudTableSortLabel<IncidentTypeStatDto>>(31);
                    __builder3.AddComponentParameter(32, "SortBy", (System.Func<IncidentTypeStatDto, object>)((s) => s.NumIncidents));
                    __builder3.AddComponentParameter(33, "SortDirectionChanged", EventCallback.Factory.Create<MudBlazor.SortDirection>(this, SortByIncidentsCount));
                    // The count column alone starts marked descending, the same direction as the
                    // default branch of SortByIncidentsCount.
                    __builder3.AddComponentParameter(34, "InitialDirection", (object)MudBlazor.SortDirection.Descending);
                    __builder3.AddAttribute(35, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(36, Resource.Total);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // One pair of cells per displayed item, in the same order as the two header cells so
            // each value sits under its heading.
            __builder.AddAttribute(37, "RowTemplate", (RenderFragment<IncidentTypeStatDto>)((context) => (__builder2) =>
            {
                __builder2.OpenComponent<MudTd>(38);
                __builder2.AddAttribute(39, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(40, context.Type);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(41, "\r\n        ");
                __builder2.OpenComponent<MudTd>(42);
                __builder2.AddAttribute(43, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(44, context.NumIncidents);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The owner's task is returned directly, so the click callback finishes when the owner's
    /// export handler does.
    /// </summary>
    private Task OnExportClicked()
    {
        return ExportClicked.InvokeAsync();
    }
}
