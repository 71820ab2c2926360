// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart's x axis.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The x range (Minimum and Maximum, else the data's own range) and the format of its labels.
/// </summary>
public class ChartPrimaryXAxis : ChartSettingBase
{
    [Parameter]
    public ValueType ValueType { get; set; }

    [Parameter]
    public string LabelFormat { get; set; }

    [Parameter]
    public object Minimum { get; set; }

    [Parameter]
    public object Maximum { get; set; }

    [Parameter]
    public IntervalType IntervalType { get; set; }

    protected override void Register(SfChart chart)
    {
        chart.PrimaryXAxis = this;
    }
}
