/*
 * Renders the kiosk screen shown after a successful check-in. It places a CheckInSuccessTemplate
 * inside a full-height div and passes it the route's property id, the auth code and a Done button
 * built here. Clicking the button sets a loading flag, which re-renders the button in its loading
 * state, and then navigates client-side back to the kiosk home path.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebShared.Enums;

using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    /// <summary>
    /// Both routes lead to this page. The long constraint means a non-numeric property segment
    /// matches neither route, while AuthCode accepts any single segment.
    /// </summary>
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/CheckInSuccess")]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/checkin/success")]
    [Layout(typeof(KioskLayout))]
    public class CheckInSuccess : ComponentBase
    {
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        private bool ButtonLoading { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "h100");
            builder.OpenComponent<CheckInSuccessTemplate>(2);
            builder.AddComponentParameter(3, "PropertyId", PropertyId);
            builder.AddComponentParameter(4, "AuthCode", AuthCode);
            // The button is passed as a RenderFragment so the template decides where it appears.
            // Its sequence numbers continue from the outer ones because each source position needs
            // its own constant number for diffing.
            builder.AddAttribute(5, "ContinueButton", (RenderFragment)(continueButton =>
            {
                continueButton.OpenComponent<KioskButton>(6);
                continueButton.AddComponentParameter(7, "ButtonClass", "mb-6");
                continueButton.AddComponentParameter(8, "Loading", ButtonLoading);
                continueButton.AddComponentParameter(9, "Text", Resource.Done);
                continueButton.AddComponentParameter(10, "Color", Color.Primary);
                continueButton.AddComponentParameter(11, "OnClicked", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHome));
                continueButton.AddComponentParameter(12, "FontColor", FontColor.White);
                continueButton.AddComponentParameter(13, "FontWeight", FontWeight.Bold);
                continueButton.AddComponentParameter(14, "IsSmall", true);
                continueButton.AddComponentParameter(15, "UseWidePadding", true);
                continueButton.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void GoToHome()
        {
            ButtonLoading = true;
            // With a BaseUrl of kiosk, PropertyId 42 and AuthCode abc, this goes to /kiosk/42/abc.
            // Passing false keeps it a client-side navigation rather than a full page reload.
            NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}", false);
        }

        [Inject] private IKioskService KioskService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
    }
}
