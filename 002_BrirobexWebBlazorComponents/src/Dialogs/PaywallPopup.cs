/*
 * Paywall popup whose optional parameters set the header, body text, button text and link target,
 * plus a callback raised when its button is clicked.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Paywalls;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class PaywallPopup : ComponentBase
    {
        [Parameter]
        public EventCallback OnButtonClick { get; set; }

        [Parameter]
        public string? Header { get; set; }

        [Parameter]
        public string? BodyText { get; set; }

        [Parameter]
        public string? ButtonText { get; set; }

        [Parameter]
        public string? Href { get; set; }
    }
}
