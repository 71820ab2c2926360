/*
 * Wraps a kiosk page's Body and decides, when the page first loads, whether to send the visitor
 * back to kiosk home or to arm the kiosk timer. The first URL segment marks check-in links on the
 * shared kiosk service. A page reached before the kiosk flow is initialised redirects home;
 * otherwise SetRedirectTimer starts the timer with the home URL.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using System;
using System.Threading.Tasks;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Templates;

public class BaseKioskTemplate : ComponentBase {
    [Inject] private IKioskTimerService KioskTimerService { get; set; }
    [Inject] private IKioskService KioskService { get; set; }
    [Inject] private IJSRuntime Js { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }

    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }
    [Parameter] public RenderFragment Body { get; set; }
    [Parameter] public int? KioskSecondsBeforeAutoRedirect { get; set; } = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.AddContent(0, Body);
    }

    protected override async Task OnInitializedAsync() {
        var uriSegments = NavigationManager.RelativeUriSegments();
        // Matching ignores case, so "checkin" and "CheckIn" both set the flag; an empty segment
        // list yields null, which compares false.
        KioskService.IsCheckInLink = "checkin".Equals(uriSegments.FirstOrDefault(), StringComparison.InvariantCultureIgnoreCase);

        if (!KioskService.IsPageInitialized) {
            // Returning here skips SetRedirectTimer, so no timeout is armed for a page that is
            // being left.
            NavigationManager.NavigateTo(PageUrls.Kiosk.KioskHome(PropertyId, AuthCode, KioskService.IsCheckInLink), false, false);
            return;
        }

        await SetRedirectTimer();
    }

    private async Task SetRedirectTimer() {
        await KioskTimerService.TryInit(Js, PageUrls.Kiosk.KioskHome(PropertyId, AuthCode, KioskService.IsCheckInLink));
        // Check-in links get a null timeout even when seconds are supplied; on other pages a value
        // of 30 becomes a 30-second TimeSpan.
        TimeSpan? pageTimeout = KioskSecondsBeforeAutoRedirect.HasValue && !KioskService.IsCheckInLink ? TimeSpan.FromSeconds(KioskSecondsBeforeAutoRedirect.Value) : null;
        KioskTimerService.SetPageTimeout(pageTimeout);
    }
}
