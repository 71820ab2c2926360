// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): the device position.
namespace Darnton.Blazor.DeviceInterop.Geolocation;

public class GeolocationPosition
{
    public GeolocationCoordinates Coords { get; set; }
}
