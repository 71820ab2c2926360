// Stands in for the NuGet package Syncfusion.Blazor (not served here): the chart's Loaded event data.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// Passed to ChartEvents.Loaded once the chart has first been drawn.
/// </summary>
public class LoadedEventArgs
{
}
