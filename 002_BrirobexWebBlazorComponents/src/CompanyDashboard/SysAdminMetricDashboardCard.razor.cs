/*
 * Draws an elevated card with a title above one of three bodies: the caller's ChildContent, a
 * two-column table of metric names and numbers, or a wrapping row of NumericMetric tiles. Type
 * only separates Table from the rest, so Circles and List both render tiles.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Portable.Dtos.CompanyDashboard;

namespace Brirobex.WebBlazor.Components.CompanyDashboard;

public class SysAdminMetricDashboardCard : ComponentBase
{
    [Parameter]
    public string Title { get; set; }
    
    [Parameter]
    public string CardStyle { get; set; }
    
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public DisplayType Type { get; set; }

    /// <summary>
    /// Defaults to an empty dictionary, so when no metrics are passed the loops below produce an
    /// empty table or an empty tile row.
    /// </summary>
    [Parameter]
    public IEnumerable<KeyValuePair<string, NumericValueDto>> Metrics { get; set; } = new Dictionary<string, NumericValueDto>();
    
    public enum DisplayType
    {
        Circles,
        Table,
        List
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "d-flex flex-column pa-4");
        builder.AddComponentParameter(2, "Elevation", 5);
        builder.AddComponentParameter(3, "Style", CardStyle);
        // The body is a method group cast to RenderFragment, so RenderCardContent writes its title
        // and metrics inside the MudPaper.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderCardContent);
        builder.CloseComponent();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(5);
        builder.AddComponentParameter(6, "Typo", Typo.h4);
        builder.AddComponentParameter(7, "Class", "font-semi-bold");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(title => title.AddContent(9, Title)));
        builder.CloseComponent();

        // Supplied ChildContent replaces the metric body entirely, and the return skips both the
        // table and the tiles even when Metrics has entries.
        if (ChildContent != null)
        {
            builder.AddContent(10, ChildContent);
            return;
        }

        if (Type == DisplayType.Table)
        {
            builder.OpenElement(11, "table");
            foreach (var metric in Metrics)
            {
                builder.OpenElement(12, "tr");
                builder.OpenElement(13, "td");
                builder.AddAttribute(14, "class", "pr-4");
                builder.AddContent(15, metric.Key);
                builder.CloseElement();
                builder.OpenElement(17, "td");
                builder.AddAttribute(18, "class", "font-semi-bold d-flex justify-end");
                // Table mode shows only Number; each entry's Percentage appears only in the tile
                // layout below.
                builder.AddContent(19, metric.Value.Number);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            return;
        }

        // Any Type other than Table reaches this tile layout. Each entry's key becomes the tile
        // title, and its Number and Percentage pass through unchanged.
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "d-flex justify-center align-end flex-wrap");
        foreach (var metric in Metrics)
        {
            builder.OpenComponent<NumericMetric>(22);
            builder.AddComponentParameter(23, "Title", metric.Key);
            builder.AddComponentParameter(24, "Value", metric.Value.Number);
            builder.AddComponentParameter(25, "Class", "pa-4");
            builder.AddComponentParameter(26, "Percentage", metric.Value.Percentage);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
