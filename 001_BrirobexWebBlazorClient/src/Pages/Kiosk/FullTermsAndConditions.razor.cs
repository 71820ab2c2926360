/*
 * Shows the full terms and conditions in the kiosk layout. A KioskTemplate carries the terms
 * heading, an auto-redirect value of 120, a FullTermsAndConditionsText body and a back button in
 * the left footer. The same page answers four routes under Kiosk and CheckIn paths.
 */
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Legal;
using Brirobex.WebBlazor.Components.Templates;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/FullTermsAndConditions")]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/terms")]
    [Route("/CheckIn/{PropertyId:long}/{AuthCode}/FullTermsAndConditions")]
    [Route("/checkin/{PropertyId:long}/{AuthCode}/terms")]
    [Layout(typeof(KioskLayout))]
    public class FullTermsAndConditions : ComponentBase
    {
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Unlike the check-in terms page, no full-height wrapping div is emitted, so the
            // template sits directly in the layout.
            builder.OpenComponent<KioskTemplate>(0);
            builder.AddComponentParameter(1, "PropertyId", PropertyId);
            builder.AddComponentParameter(2, "AuthCode", AuthCode);
            builder.AddComponentParameter(3, "Heading", Resource.TermsAndConditions);
            builder.AddComponentParameter(4, "KioskSecondsBeforeAutoRedirect", (int?)120);
            builder.AddAttribute(5, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<FullTermsAndConditionsText>(6);
                // The text component takes the property id under the parameter name FarmId, and
                // the value passed is the route's PropertyId unchanged.
                body.AddComponentParameter(7, "FarmId", PropertyId);
                body.AddComponentParameter(8, "AuthCode", AuthCode);
                body.CloseComponent();
            }));
            builder.AddAttribute(9, "FooterLeft", (RenderFragment)(footer =>
            {
                // Left without parameters, so any back behaviour comes from KioskBackButton
                // itself.
                footer.OpenComponent<KioskBackButton>(10);
                footer.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
