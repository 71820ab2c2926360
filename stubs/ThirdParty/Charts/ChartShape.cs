// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The shape of a point marker; the stand-in draws a circle.
/// </summary>
public enum ChartShape
{
    Circle
}
