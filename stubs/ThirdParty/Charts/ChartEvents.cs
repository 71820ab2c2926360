// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart's event handlers.
using System;
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// Loaded is called once, after the chart has first been drawn.
/// </summary>
public class ChartEvents : ChartSettingBase
{
    [Parameter]
    public Action<LoadedEventArgs> Loaded { get; set; }

    protected override void Register(SfChart chart)
    {
        chart.Events = this;
    }
}
