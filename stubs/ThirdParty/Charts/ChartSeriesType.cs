// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// How a series is drawn.
/// </summary>
public enum ChartSeriesType
{
    Line,
    StackingArea
}
