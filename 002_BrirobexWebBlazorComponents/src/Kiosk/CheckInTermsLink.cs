/*
 * Renders the kiosk's check-in agreement line: a body1 MudText holding the resource sentence, a
 * line break, then a HyperText link whose label is the conditions-of-entry resource. The link
 * target is built at render time from the injected kiosk service's base URL plus the PropertyId
 * and AuthCode parameters. Both parameters should be set before the first render, because the link
 * path has no default segments of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;

namespace Brirobex.WebBlazor.Components.Kiosk {
    public class CheckInTermsLink : ComponentBase {
        [Inject]
        private IKioskService KioskService { get; set; }
        [Parameter]
        public long PropertyId { get; set; }
        [Parameter]
        public string AuthCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.body1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(3, Resource.ByCheckingInYouAgree);
                // AddMarkupContent writes raw HTML, so the <br> becomes a real line break between
                // the sentence and the link instead of visible text.
                text.AddMarkupContent(4, " <br>");

                text.OpenComponent<HyperText>(5);
                // With a base URL "kiosk", PropertyId 42 and AuthCode "ab", the link becomes
                // "/kiosk/42/ab/checkin/terms". A null AuthCode leaves that segment empty, giving
                // "/kiosk/42//checkin/terms".
                text.AddComponentParameter(6, "Href", $"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/checkin/terms");
                text.AddAttribute(7, "ChildContent", (RenderFragment)(link => link.AddContent(8, Resource.ConditionsOfEntry)));
                text.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
