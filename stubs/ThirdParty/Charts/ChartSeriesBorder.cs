// Stands in for the NuGet package Syncfusion.Blazor (not served here): the outline of a series.
using System;
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The line drawn along the top of a stacked area.
/// </summary>
public class ChartSeriesBorder : ComponentBase, IDisposable
{
    [CascadingParameter]
    internal ChartSeries Series { get; set; }

    [Parameter]
    public double Width { get; set; }

    [Parameter]
    public string Color { get; set; }

    public void Dispose()
    {
        if (Series != null && Series.Border == this)
        {
            Series.Border = null;
            Series.Chart?.Invalidate();
        }
    }

    protected override void OnParametersSet()
    {
        if (Series == null)
        {
            return;
        }

        Series.Border = this;
        Series.Chart?.Invalidate();
    }
}
