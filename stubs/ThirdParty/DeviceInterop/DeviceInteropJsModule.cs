// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): loads its JS module.
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Darnton.Blazor.DeviceInterop;

/// <summary>
/// Imports ./_content/ThirdParty/deviceInterop.js on first use; the services call the browser's own
/// geolocation and notification APIs through it.
/// </summary>
public abstract class DeviceInteropJsModule
{
    private readonly Lazy<Task<IJSObjectReference>> _module;

    protected DeviceInteropJsModule(IJSRuntime jsRuntime)
    {
        _module = new Lazy<Task<IJSObjectReference>>(() =>
            jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/ThirdParty/deviceInterop.js").AsTask());
    }

    protected async Task<T> InvokeAsync<T>(string identifier, params object[] args)
    {
        var module = await _module.Value;
        return await module.InvokeAsync<T>(identifier, args);
    }
}
