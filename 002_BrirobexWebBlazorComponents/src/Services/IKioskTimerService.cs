using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

/// <summary>
/// Provides a simple interface for setting up a timer which will redirect to the kiosk warning page
/// </summary>
public interface IKioskTimerService
{
    /// <summary>
    /// TryInit takes the JS runtime and the home url for the kiosk timer.
    /// </summary>
    Task TryInit(IJSRuntime js, string homeUrl);
    /// <summary>
    /// Sets this page's timeout; null is accepted.
    /// </summary>
    void SetPageTimeout(TimeSpan? timeSpan);
}
