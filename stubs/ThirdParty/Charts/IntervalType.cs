// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// The spacing of the x axis labels; the stand-in always spaces them evenly.
/// </summary>
public enum IntervalType
{
    Auto
}
