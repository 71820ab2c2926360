// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart's legend settings.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// A visible legend lists the series names above the chart, last series first when Reverse.
/// EnableHighlight is taken and not used.
/// </summary>
public class ChartLegendSettings : ChartSettingBase
{
    [Parameter]
    public bool EnableHighlight { get; set; }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public LegendPosition Position { get; set; }

    [Parameter]
    public bool Reverse { get; set; }

    protected override void Register(SfChart chart)
    {
        chart.LegendSettings = this;
    }
}
