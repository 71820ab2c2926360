// Stands in for the NuGet package Syncfusion.Blazor (not served here): one point shown in a tooltip.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The point's x and y values as the data source holds them; Y is null for a series with no point
/// at that x in a shared tooltip.
/// </summary>
public class ChartTooltipInfo
{
    public object X { get; set; }

    public object Y { get; set; }
}
