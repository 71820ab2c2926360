/*
 * Renders one paywall slide from a SlideModel as an image area followed by a heading and a body
 * text. Null slide values fall back to defaults: a feature icon replaces a missing image, and
 * resource strings replace a missing header or body. Slide must be set before rendering, because
 * every part reads from it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Models.Paywalls;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Paywalls
{
    public class PayWallSlide : ComponentBase
    {
        //<summary>
        //The pay wall slide information.
        //</summary>
        [Parameter] public SlideModel Slide { get; set; }

        //<summary>
        //Renders the slide image (or a fallback icon), header and body.
        //</summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pay-wall-slide");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "image-container");
            // Only null selects the icon fallback; any other value goes straight into src.
            if (Slide.SlideImage != null)
            {
                builder.OpenElement(4, "img");
                builder.AddAttribute(5, "src", Slide.SlideImage);
                // The overload without a value marks alt as present but gives it no text.
                builder.AddAttribute(6, "alt");
                builder.CloseElement();
            }
            else
            {
                // The else branch uses its own sequence numbers, 7 to 10, so the renderer can tell
                // the icon frames apart from the image frames when the branch flips.
                builder.OpenComponent<FeatureIcon>(7);
                builder.AddComponentParameter(8, "Icon", "icon-lightning-01");
                builder.AddComponentParameter(9, "Style", "align-self: center;");
                builder.AddComponentParameter(10, "Class", "mb-2");
                builder.CloseComponent();
            }
            builder.CloseElement();

            // The header and body are built as fragments so BrirobexText receives them as
            // ChildContent; the ?? operator swaps in the resource text when the slide leaves them
            // null.
            RenderFragment headerContent = content =>
                content.AddContent(0, Slide.SlideHeader ?? Resource.PremiumToUnlockThisFeature);

            builder.OpenComponent<BrirobexText>(11);
            builder.AddComponentParameter(12, "Size", FontSize.Heading);
            builder.AddComponentParameter(13, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(14, "Class", "paywall-content-header");
            builder.AddAttribute(15, "ChildContent", headerContent);
            builder.CloseComponent();

            RenderFragment bodyContent = content =>
                content.AddContent(0, Slide.SlideBody ?? Resource.PaywallContentBody);

            builder.OpenComponent<BrirobexText>(16);
            builder.AddComponentParameter(17, "Size", FontSize.Body);
            builder.AddComponentParameter(18, "Class", "paywall-content-body pb-5");
            builder.AddAttribute(19, "ChildContent", bodyContent);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
