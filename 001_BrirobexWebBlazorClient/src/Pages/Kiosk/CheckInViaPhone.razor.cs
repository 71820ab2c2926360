/*
 * Shows the check-in-by-phone screen by rendering CheckInViaPhoneTemplate with the route values, a
 * redirect value of 120 and a back button. The back button's callback sends the kiosk to the home
 * URL from PageUrls.Kiosk.KioskHome. That URL is built from the property id, the auth code and the
 * service's IsCheckInLink flag.
 */
using Brirobex.WebBlazor.Client.Layouts;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/CheckInViaPhone")]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/checkin/phone")]
    [Layout(typeof(KioskLayout))]
    public class CheckInViaPhone : ComponentBase
    {
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CheckInViaPhoneTemplate>(0);
            builder.AddComponentParameter(1, "PropertyId", PropertyId);
            builder.AddComponentParameter(2, "AuthCode", AuthCode);
            builder.AddComponentParameter(3, "SecondsBeforeRedirect", (int?)120);
            builder.AddAttribute(4, "BackButton", (RenderFragment)(backButton =>
            {
                backButton.OpenComponent<KioskBackButton>(5);
                // The callback is bound to this component, so GoBack runs against this page and
                // the page re-renders after it.
                backButton.AddComponentParameter(6, "OnButtonClicked", EventCallback.Factory.Create(this, GoBack));
                backButton.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void GoBack()
        {
            // Passing false requests client-side navigation instead of a full page reload.
            NavigationManager.NavigateTo(PageUrls.Kiosk.KioskHome(PropertyId, AuthCode, KioskService.IsCheckInLink), false);
        }

        [Inject] private IKioskService KioskService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
    }
}
