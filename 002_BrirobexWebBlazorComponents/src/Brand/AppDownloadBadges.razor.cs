/*
 * Renders app store download badges, with parameters for centring, white styling, badge height and
 * a disabled state. Each click handler first sends an analytics track event through a Segment
 * wrapper over JS interop. It then navigates to the matching store path taken from settings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Brand;

public partial class AppDownloadBadges
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private ISettings Settings { get; set; }

    [Parameter] public bool Centered { get; set; } = true;
    [Parameter] public bool IsWhite { get; set; }
    [Parameter] public string BadgeHeight { get; set; } = "41px";
    [Parameter] public bool Disabled { get; set; }

    private string BadgeStyle => $"height: {BadgeHeight}";

    private async Task IosClicked()
    {
        await TrackLinkClicked("Download iOS App");
        // The tracking call is awaited before navigating, so the event reports the page the user
        // was on.
        NavigationManager.NavigateTo(Settings.StorePathIos, false, false);
    }

    private async Task AndroidClicked()
    {
        await TrackLinkClicked("Download Android App");
        NavigationManager.NavigateTo(Settings.StorePathAndroid, false, false);
    }

    private async Task TrackLinkClicked(string eventName)
    {
        // Both values come from the current URI: for host/home?x=1, LocalPath gives /home and
        // PathAndQuery gives /home?x=1.
        var pageName = NavigationManager.ToAbsoluteUri(NavigationManager.Uri).LocalPath;
        var pathAndQuery = NavigationManager.ToAbsoluteUri(NavigationManager.Uri).PathAndQuery;

        // A new wrapper is built on every click, and Init must finish before SendTrack is called.
        var segment = new SegmentAnalyticsWrapper(JsRuntime, Settings.SegmentWriteKey);
        await segment.Init();

        await segment.SendTrack(eventName, new Dictionary<string, string>
        {
            {"fromPage", pageName},
            {"path", pathAndQuery}
        });
    }
}
