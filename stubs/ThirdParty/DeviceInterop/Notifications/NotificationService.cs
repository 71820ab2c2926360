// Stands in for the NuGet package Darnton.Blazor.DeviceInterop (not served here): browser notifications.
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Darnton.Blazor.DeviceInterop.Notifications;

/// <summary>
/// Shows a notification through the browser's Notification API. The project imports this namespace
/// but calls nothing in it yet, so this holds only the one call.
/// </summary>
public class NotificationService : DeviceInteropJsModule
{
    public NotificationService(IJSRuntime jsRuntime)
        : base(jsRuntime)
    {
    }

    /// <summary>
    /// Asks for permission when it has not been given or refused yet; false when nothing was shown.
    /// </summary>
    public Task<bool> Show(string title, string body)
    {
        return InvokeAsync<bool>("showNotification", title, body);
    }
}
