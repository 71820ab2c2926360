/*
 * Renders the privacy policy resource as raw HTML in a div. Its URL placeholder is filled with the
 * kiosk base URL, FarmId and the HTML-encoded AuthCode. When the kiosk service says this is not a
 * check-in link, it removes the href from a support mailto anchor and an external policies anchor.
 * The work runs synchronously during initialization, so it is not repeated when parameters change.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;

namespace Brirobex.WebBlazor.Components.Legal {
    public class PrivacyPolicyText : ComponentBase {
        [Inject]
        private IKioskService KioskService { get; set; }
        [Parameter]
        public long FarmId { get; set; }
        [Parameter]
        public string AuthCode { get; set; }

        protected override Task OnInitializedAsync()
        {
            // Unlike the terms text, this placeholder uses braces:
            // "{@BaseUrl}/{@PropertyId}/{@AuthCode}". Only that exact form is substituted.
            var htmlString = Resource.PrivacyPolicy.Replace("{@BaseUrl}/{@PropertyId}/{@AuthCode}", $"{KioskService.BaseUrl}/{FarmId}/{WebUtility.HtmlEncode(AuthCode)}");
            // Both removals apply only when IsCheckInLink is false, and each has to match the full
            // href attribute text exactly.
            htmlString = KioskService.IsCheckInLink ? htmlString : htmlString.Replace("href=\"mailto:support@company.example\"", "");
            htmlString = KioskService.IsCheckInLink ? htmlString : htmlString.Replace("href=\"https://policies.google.com/?hl=en\"", "");
            _htmlBody = new MarkupString(htmlString);
            // Nothing here is awaited, so a completed task is returned directly instead of marking
            // the method async.
            return Task.CompletedTask;
        }
        private MarkupString _htmlBody;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddContent(1, _htmlBody);
            builder.CloseElement();
        }

    }
}
