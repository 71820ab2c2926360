/*
 * Builds the full terms-and-conditions HTML once at initialization and renders it as raw markup
 * inside a div. It fills the resource's URL placeholder with the kiosk base URL, FarmId and the
 * HTML-encoded AuthCode. When the kiosk service reports that this is not a check-in link, it
 * strips the href attributes from two mailto anchors. Because the text is computed only in
 * OnInitializedAsync, later parameter changes do not rebuild it.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;

namespace Brirobex.WebBlazor.Components.Legal {
    public class FullTermsAndConditionsText : ComponentBase {
        [Inject]
        private IKioskService KioskService { get; set; }

        [Parameter]
        public long FarmId { get; set; }
        [Parameter]
        public string AuthCode { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The placeholder is replaced only as the exact text "@BaseUrl/@PropertyId/@AuthCode".
            // FarmId fills the PropertyId slot. AuthCode is HTML-encoded because the result is
            // emitted as unescaped markup.
            var htmlString = Resource.FullTermsAndConditionsText.Replace("@BaseUrl/@PropertyId/@AuthCode", $"{KioskService.BaseUrl}/{FarmId}/{WebUtility.HtmlEncode(AuthCode)}");
            // Outside a check-in link, removing the href leaves the mailto anchor without a
            // target, so it shows as plain text. The second replacement has to match the whole
            // attribute, including the subject query, or it does nothing.
            htmlString = KioskService.IsCheckInLink ? htmlString : htmlString.Replace("href=\"mailto:contact@company.example\"", "");
            htmlString = KioskService.IsCheckInLink ? htmlString : htmlString.Replace("href=\"mailto:contact@company.example?subject=Correct%20or%20update%20personal%20information\"", "");
            // MarkupString makes Blazor insert the string as HTML rather than escaping it, so the
            // anchors in the resource stay live.
            _htmlBody = new MarkupString(htmlString);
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
