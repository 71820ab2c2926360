// Stands in for the NuGet package Syncfusion.Blazor (not served here): one series of a chart.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The points of DataSource, each read through its XName and YName properties. A line is drawn in
/// Fill with Width; stacked areas are filled with Fill at Opacity, on top of the stacked series
/// before them, and outlined by their ChartSeriesBorder. A visible ChartMarker draws the points.
/// </summary>
public class ChartSeries : ComponentBase, IDisposable
{
    [CascadingParameter]
    internal SfChart Chart { get; set; }

    [Parameter]
    public IEnumerable<object> DataSource { get; set; }

    [Parameter]
    public string Name { get; set; }

    [Parameter]
    public string XName { get; set; }

    [Parameter]
    public string YName { get; set; }

    [Parameter]
    public ChartSeriesType Type { get; set; }

    [Parameter]
    public string Fill { get; set; }

    [Parameter]
    public double Opacity { get; set; } = 1;

    [Parameter]
    public double Width { get; set; } = 1;

    [Parameter]
    public LegendShape LegendShape { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    internal ChartMarker Marker { get; set; }

    internal ChartSeriesBorder Border { get; set; }

    public void Dispose()
    {
        if (Chart != null && Chart.Series.Remove(this))
        {
            Chart.Invalidate();
        }
    }

    protected override void OnParametersSet()
    {
        if (Chart == null)
        {
            return;
        }

        if (!Chart.Series.Contains(this))
        {
            Chart.Series.Add(this);
        }

        Chart.Invalidate();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<ChartSeries>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}
