// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): the device coordinates.
namespace Darnton.Blazor.DeviceInterop.Geolocation;

/// <summary>
/// In degrees, as the browser gives them.
/// </summary>
public class GeolocationCoordinates
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }
}
