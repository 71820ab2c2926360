/*
 * Renders the kiosk check-out success screen through CheckOutSuccessTemplate, passing the route
 * values and two query-string values that describe who checked out. The continue slot depends on
 * KioskService.IsCheckInLink. When the flag is set, the slot renders a learn-more button wrapped
 * in an off-site link. Otherwise it renders a Finish button whose click sets a loading flag and
 * navigates back to the kiosk home path.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebShared.Enums;

using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/checkout/success")]
    [Route("/checkin/{PropertyId:long}/{AuthCode}/checkout/success")]
    [Layout(typeof(KioskLayout))]
    public class CheckOutSuccess : ComponentBase
    {
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        /// <summary>
        /// Read from the query string, for example ?AreMultiplePeopleCheckingOut=true. If the value
        /// is absent, the bool stays false.
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public bool AreMultiplePeopleCheckingOut { get; set; }

        /// <summary>
        /// Also read from the query string. If it is absent the value is null, and it is passed to
        /// the template unchanged.
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public string FirstCheckedOutUserFullName { get; set; }

        [Inject] private IKioskService KioskService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Drives the Finish button's Loading parameter, and only GoToHome sets it.
        /// </summary>
        private bool _loading;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "h100");
            builder.OpenComponent<CheckOutSuccessTemplate>(2);
            builder.AddComponentParameter(3, "PropertyId", PropertyId);
            builder.AddComponentParameter(4, "AuthCode", AuthCode);
            builder.AddComponentParameter(5, "AreMultiplePeopleCheckingOut", AreMultiplePeopleCheckingOut);
            builder.AddComponentParameter(6, "FirstCheckedOutUserFullName", FirstCheckedOutUserFullName);
            builder.AddAttribute(7, "ContinueButton", (RenderFragment)(continueButton =>
            {
                // The flag is checked each time the fragment renders, so the branch follows the
                // service's current value.
                if (KioskService.IsCheckInLink)
                {
                    // The anchor's href does the navigation in this branch, so this button gets no
                    // OnClicked or Loading and never reads _loading.
                    continueButton.OpenElement(8, "a");
                    continueButton.AddAttribute(9, "href", "https://www.kiosk-vendor.example/features/");
                    continueButton.OpenComponent<KioskButton>(10);
                    continueButton.AddComponentParameter(11, "ButtonClass", "mb-6");
                    continueButton.AddComponentParameter(12, "Text", Resource.LearnMoreAboutBrirobex);
                    continueButton.AddComponentParameter(13, "Color", Color.Primary);
                    continueButton.AddComponentParameter(14, "FontColor", FontColor.White);
                    continueButton.AddComponentParameter(15, "FontWeight", FontWeight.Bold);
                    continueButton.AddComponentParameter(16, "IsSmall", true);
                    continueButton.AddComponentParameter(17, "UseWidePadding", true);
                    continueButton.CloseComponent();
                    continueButton.CloseElement();
                    // Returning early stops the Finish button below from also being added. The two
                    // branches use separate sequence ranges, 8–17 and 18–27, so the diff can tell
                    // them apart if the flag changes between renders.
                    return;
                }

                continueButton.OpenComponent<KioskButton>(18);
                continueButton.AddComponentParameter(19, "ButtonClass", "mb-6");
                continueButton.AddComponentParameter(20, "Text", Resource.Finish);
                continueButton.AddComponentParameter(21, "Color", Color.Primary);
                continueButton.AddComponentParameter(22, "OnClicked", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHome));
                continueButton.AddComponentParameter(23, "Loading", _loading);
                continueButton.AddComponentParameter(24, "FontColor", FontColor.White);
                continueButton.AddComponentParameter(25, "FontWeight", FontWeight.Bold);
                continueButton.AddComponentParameter(26, "IsSmall", true);
                continueButton.AddComponentParameter(27, "UseWidePadding", true);
                continueButton.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void GoToHome()
        {
            // The receiver-bound callback re-renders the page after this handler, so the Finish
            // button shows Loading while navigation proceeds to the same home path that
            // CheckInSuccess uses.
            _loading = true;
            NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}", false);
        }
    }
}
