/*
 * Parameter-only component: callers supply header, button text, click callback, link and body
 * text, and the body falls back to a resource string when not set.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Paywalls
{
    public partial class PayWallCard : ComponentBase
    {
        [Parameter] public string Header { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public EventCallback OnButtonClick { get; set; }
        [Parameter] public string Href { get; set; }
        [Parameter] public string BodyText { get; set; } = Resource.PaywallContentBody;
    }
}
