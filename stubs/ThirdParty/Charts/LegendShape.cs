// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The shape beside a series name in the legend; the stand-in draws a circle.
/// </summary>
public enum LegendShape
{
    Circle
}
