/*
 * Shows the kiosk check-in success page, reachable by either of two route spellings. Its one
 * action sends the guest back to the kiosk start page for the same property and auth code.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Client.Pages.CheckInLink;

[Route("/CheckIn/{PropertyId:long}/{AuthCode}/CheckInSuccess")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/checkin/success")]
[Layout(typeof(KioskLayout))]
public partial class CheckInSuccess
{
    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public string AuthCode { get; set; } = null!;

    [Inject]
    private IKioskService KioskService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    private bool _loading;

    private void GoToHome()
    {
        _loading = true;

        // This builds "/{BaseUrl}/{PropertyId}/{AuthCode}", so PropertyId 42 and AuthCode "abc"
        // give "/" + BaseUrl + "/42/abc".
        NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}");
    }
}
