/*
 * Renders one risk as a carousel slide: an icon and title row, then the localized risk type, the
 * description and the risk's images. Every value comes from the Risk parameter, which must be set
 * before the first render because each part reads from it. RenderImages draws the images inside a
 * MudHidden block, so they are hidden at small screen sizes and below, while the text is always
 * shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class KioskRiskCarouselItem : ComponentBase
    {
        /// <summary>
        /// Added as a value-less attribute to each plain element, including every image, so that
        /// the component's isolated styles apply to them.
        /// </summary>
        private const string ScopeId = "b-bizwbfc4ew";

        [Parameter]
        public RiskModel Risk { get; set; }

        [Parameter]
        public bool RiskRead { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pr-6");
            builder.AddAttribute(2, ScopeId);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex flex-row align-center mb-9");
            builder.AddAttribute(5, ScopeId);
            builder.OpenElement(6, "img");
            builder.AddAttribute(7, "alt", "risk-icon");
            builder.AddAttribute(8, "class", "title-img");
            // The icon source comes straight from Risk.ReadIconPath.
            builder.AddAttribute(9, "src", Risk.ReadIconPath);
            builder.AddAttribute(10, ScopeId);
            builder.CloseElement();
            builder.OpenComponent<MudText>(12);
            builder.AddComponentParameter(13, "Style", "color: var(--web-orange);");
            builder.AddComponentParameter(14, "Typo", Typo.h3);
            builder.AddComponentParameter(15, "InvertTypo", "Typo.h4");
            builder.AddComponentParameter(16, "Breakpoint", "Breakpoint.SmAndUp");
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Risk.Title)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "d-flex flex-column");
            builder.AddAttribute(22, ScopeId);
            builder.OpenComponent<MudText>(23);
            builder.AddComponentParameter(24, "Typo", Typo.h4);
            builder.AddComponentParameter(25, "Class", "pt-4");
            // The risk type line shows the text that GetLocalizedDescription returns for
            // Risk.RiskType.
            builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, Risk.RiskType.GetLocalizedDescription())));
            builder.CloseComponent();
            builder.OpenComponent<MudText>(29);
            builder.AddComponentParameter(30, "Typo", Typo.h6);
            builder.AddComponentParameter(31, "Class", "pt-4 pb-8");
            builder.AddComponentParameter(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, Risk.Description)));
            builder.CloseComponent();
            // MudHidden with Breakpoint.SmAndDown hides its content on small and extra-small
            // screens, so the image list appears only from the medium breakpoint upward.
            builder.OpenComponent<MudHidden>(35);
            builder.AddComponentParameter(36, "Breakpoint", Breakpoint.SmAndDown);
            builder.AddComponentParameter(37, "ChildContent", (RenderFragment)RenderImages);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Writes one img per entry in Risk.Images, in list order; a null list throws while
        /// rendering, and an empty list leaves the hidden block with no content.
        /// </summary>
        private void RenderImages(RenderTreeBuilder builder)
        {
            foreach (var image in Risk.Images)
            {
                // Every image reuses the same sequence numbers and has no key, so on re-render
                // images are matched by position; inserting one image at the front updates the src
                // of each later element rather than adding a new element.
                builder.OpenElement(38, "img");
                builder.AddAttribute(39, "alt", Resource.RiskImage);
                builder.AddAttribute(40, "src", image.Uri);
                builder.AddAttribute(41, "class", "file-image");
                builder.AddAttribute(42, ScopeId);
                builder.CloseElement();
            }
        }
    }
}
