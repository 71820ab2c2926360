// Stands in for the NuGet package Syncfusion.Blazor (not served here): what the chart's setting components share.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// A child of SfChart that draws nothing itself: on each parameter change it registers with the
/// chart and has it redrawn.
/// </summary>
public abstract class ChartSettingBase : ComponentBase
{
    [CascadingParameter]
    internal SfChart Chart { get; set; }

    protected abstract void Register(SfChart chart);

    protected override void OnParametersSet()
    {
        if (Chart == null)
        {
            return;
        }

        Register(Chart);
        Chart.Invalidate();
    }
}
