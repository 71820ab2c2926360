// Stands in for the NuGet package Syncfusion.Blazor (not served here): the point markers of a series.
using System;
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// When visible, each point is drawn as a circle of Width by Height in the series colour, filled
/// when IsFilled.
/// </summary>
public class ChartMarker : ComponentBase, IDisposable
{
    [CascadingParameter]
    internal ChartSeries Series { get; set; }

    [Parameter]
    public bool IsFilled { get; set; }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public double Height { get; set; }

    [Parameter]
    public double Width { get; set; }

    [Parameter]
    public ChartShape Shape { get; set; }

    public void Dispose()
    {
        if (Series != null && Series.Marker == this)
        {
            Series.Marker = null;
            Series.Chart?.Invalidate();
        }
    }

    protected override void OnParametersSet()
    {
        if (Series == null)
        {
            return;
        }

        Series.Marker = this;
        Series.Chart?.Invalidate();
    }
}
