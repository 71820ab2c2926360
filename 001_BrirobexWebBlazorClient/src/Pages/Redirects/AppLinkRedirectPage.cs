/*
 * Handles app deep links opened in a browser. It shows a splash screen, detects the device type
 * through a JS interop wrapper and logs the visit. It then asks the navigation helper to redirect
 * to the download target for that device. Page and CampaignId from the route are only logged, not
 * used for routing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/AppLink/{page}/{campaignId?}")]
public class AppLinkRedirectPage : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; } = null!;

    [Inject] private ISettings Settings { get; set; } = null!;

    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;

    [Inject] private INavigationHelper NavigationHelper { get; set; } = null!;

    [Parameter]
    public string Page { get; set; } = null!;

    [Parameter]
    public string? CampaignId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSplashScreen>(0);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var getDeviceTypeWrapper = new GetDeviceTypeWrapper(JsRuntime);
        // Init must complete before GetDeviceType is called on the wrapper.
        await getDeviceTypeWrapper.Init();
        var userDeviceType = await getDeviceTypeWrapper.GetDeviceType();

        Log.Information("AppLink page {Page} with campaignId {CampaignId} visited in browser on device type {UserDeviceType}", Page, CampaignId, userDeviceType);

        // The null argument means no set-password details are forwarded to the helper.
        NavigationHelper.DownloadAppRedirectFromDeviceType(NavManager, Settings, userDeviceType, null);
    }
}
