// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): device geolocation.
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Darnton.Blazor.DeviceInterop.Geolocation;

/// <summary>
/// Asks the browser for the device position (navigator.geolocation).
/// </summary>
public class GeolocationService : DeviceInteropJsModule
{
    public GeolocationService(IJSRuntime jsRuntime)
        : base(jsRuntime)
    {
    }

    /// <summary>
    /// Not successful when the browser has no geolocation, the user refuses, or the lookup fails.
    /// </summary>
    public Task<GeolocationResult> GetCurrentPosition()
    {
        return InvokeAsync<GeolocationResult>("getCurrentPosition");
    }
}
