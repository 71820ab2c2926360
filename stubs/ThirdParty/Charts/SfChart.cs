// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart component.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// A chart configured by its child components (events, tooltip, x axis, legend, series), which
/// register here; the drawing itself is done by SfChartSurface, redrawn whenever a child changes.
/// </summary>
public class SfChart : ComponentBase
{
    private SfChartSurface _surface;

    [Parameter]
    public string Width { get; set; }

    [Parameter]
    public string Height { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    internal ChartEvents Events { get; set; }

    internal ChartTooltipSettings TooltipSettings { get; set; }

    internal ChartPrimaryXAxis PrimaryXAxis { get; set; }

    internal ChartLegendSettings LegendSettings { get; set; }

    internal List<ChartSeries> Series { get; } = new();

    internal void SetSurface(SfChartSurface surface)
    {
        _surface = surface;
    }

    /// <summary>
    /// Redraws the surface only, so a child that reports a change does not render itself again.
    /// </summary>
    internal void Invalidate()
    {
        _surface?.Redraw();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sf-chart-stand-in");
        builder.AddAttribute(2, "style", $"position: relative; width: {Width ?? "100%"}; height: {Height ?? "auto"};");
        builder.OpenComponent<CascadingValue<SfChart>>(3);
        builder.AddComponentParameter(4, "Value", this);
        builder.AddComponentParameter(5, "IsFixed", true);
        builder.AddComponentParameter(6, "ChildContent", ChildContent);
        builder.CloseComponent();
        builder.OpenComponent<SfChartSurface>(7);
        builder.AddComponentParameter(8, "Chart", this);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
