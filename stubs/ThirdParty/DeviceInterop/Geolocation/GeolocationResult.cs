// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): a position lookup's outcome.
namespace Darnton.Blazor.DeviceInterop.Geolocation;

public class GeolocationResult
{
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Null unless IsSuccess.
    /// </summary>
    public GeolocationPosition Position { get; set; }
}
