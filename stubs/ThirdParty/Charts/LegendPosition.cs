// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// Where the legend goes; the stand-in draws it above the chart.
/// </summary>
public enum LegendPosition
{
    Top
}
