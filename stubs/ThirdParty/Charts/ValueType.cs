// Stands in for the NuGet package Syncfusion.Blazor (not served here): a chart setting.
namespace Syncfusion.Blazor.Charts;

/// <summary>
/// How the primary x axis reads its values; only dates are used here.
/// </summary>
public enum ValueType
{
    DateTime
}
