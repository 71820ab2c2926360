/*
 * Renders the footer used by the marketing panel: a localized prompt to download the app, then the
 * app download badges in their own container. Its only input, Disabled, is forwarded to the
 * badges. The prompt text always renders the same way whatever Disabled is set to.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Brand;
using Brirobex.WebBlazor.Components.Resources;
using System.Net.Http;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public class SharedMarketingViewFooter : ComponentBase
    {

        /// <summary>
        /// Forwarded as-is to AppDownloadBadges.Disabled. It does not change the text line or the
        /// layout.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "footer-container");
            __builder.AddAttribute(2, "b-whomaxvh11");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "footer-text-container");
            __builder.AddAttribute(5, "b-whomaxvh11");
            __builder.OpenComponent<MudText>(6);
            __builder.AddComponentParameter(7, nameof(MudText.Typo), Typo.body2);
            __builder.AddComponentParameter(8, nameof(MudText.Class), "white-text");
            __builder.AddAttribute(9, nameof(MudText.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(10, Resource.DownloadTheFreeApp);
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\r\n    ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "footer-badges-container");
            __builder.AddAttribute(14, "b-whomaxvh11");
            __builder.OpenComponent<AppDownloadBadges>(15);
            // Always fixed to the white badge variant regardless of parameters, matching the
            // white-text class on the prompt above.
            __builder.AddComponentParameter(16, nameof(AppDownloadBadges.IsWhite), true);
            __builder.AddComponentParameter(17, nameof(AppDownloadBadges.Disabled), Disabled);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }

    }
}
