/*
 * Shows the conditions-of-entry screen for kiosk check-in through the shared KioskTemplate, with
 * the resource text as the body and a back button in the left footer. Four routes lead to the same
 * page, two under Kiosk paths and two under CheckIn paths, and every one of them requires a
 * numeric property id.
 */
using Brirobex.WebBlazor.Client.Layouts;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Templates;

using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/CheckInTermsAndConditions")]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/checkin/terms")]
    [Route("/CheckIn/{PropertyId:long}/{AuthCode}/CheckInTermsAndConditions")]
    [Route("/checkin/{PropertyId:long}/{AuthCode}/checkin/terms")]
    [Layout(typeof(KioskLayout))]
    public class CheckInTermsAndConditions : ComponentBase
    {
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "height: 100%");
            builder.OpenComponent<KioskTemplate>(2);
            builder.AddComponentParameter(3, "PropertyId", PropertyId);
            builder.AddComponentParameter(4, "AuthCode", AuthCode);
            builder.AddComponentParameter(5, "Heading", Resource.ConditionsOfEntry);
            // The value 120 is handed to the template's auto-redirect parameter typed as int?
            // rather than int.
            builder.AddComponentParameter(6, "KioskSecondsBeforeAutoRedirect", (int?)120);
            builder.AddAttribute(7, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<MudText>(8);
                body.AddComponentParameter(9, "Typo", Typo.h5);
                body.AddComponentParameter(10, "Class", "py-4");
                // MudText takes its content through ChildContent, so the resource string is
                // wrapped in a nested fragment instead of being passed as a plain parameter.
                body.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(12, Resource.CheckInTermsAndConditions);
                }));
                body.CloseComponent();
            }));
            builder.AddAttribute(13, "FooterLeft", (RenderFragment)(footer =>
            {
                // No parameters are set here, so any click behaviour comes from KioskBackButton
                // itself; CheckInViaPhone, by contrast, supplies OnButtonClicked.
                footer.OpenComponent<KioskBackButton>(14);
                footer.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
