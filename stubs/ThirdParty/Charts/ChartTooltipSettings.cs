// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart's tooltip settings.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// When enabled, pointing at a point shows a tooltip. Shared: the template gets a
/// List&lt;ChartTooltipInfo&gt; with one entry per series at that x, in series order; otherwise it
/// gets the one ChartTooltipInfo. Without a template the values are shown as text.
/// </summary>
public class ChartTooltipSettings : ChartSettingBase
{
    [Parameter]
    public bool Enable { get; set; }

    [Parameter]
    public bool Shared { get; set; }

    [Parameter]
    public RenderFragment<object> Template { get; set; }

    protected override void Register(SfChart chart)
    {
        chart.TooltipSettings = this;
    }
}
