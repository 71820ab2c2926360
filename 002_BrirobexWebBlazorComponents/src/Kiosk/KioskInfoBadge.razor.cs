/*
 * Renders a secondary-variant badge that shows Text and an end icon, with a small coloured pill
 * showing PillText at its start. Color sets the badge colour and, through ColorClass and
 * PillDerivedClass, the pill's CSS classes. RenderPill builds the pill and is handed to the badge
 * as a render fragment, so the pill is only built when the badge renders its start content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class KioskInfoBadge : ComponentBase
    {
        private const string ScopeId = "b-9u3j2oeojy";

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public string PillText { get; set; }

        [Parameter]
        public BadgeColor Color { get; set; }

        [Parameter]
        public string Icon { get; set; }

        [Parameter]
        public FontColor PillTextColor { get; set; } = FontColor.Default;

        /// <summary>
        /// Success maps to "chip-primary"; Warning and every other value fall back to
        /// "chip-warning".
        /// </summary>
        private string ColorClass
        {
            get
            {
                return Color switch
                {
                    BadgeColor.Success => "chip-primary",
                    BadgeColor.Warning => "chip-warning",
                    _ => "chip-warning"
                };
            }
        }

        /// <summary>
        /// Joins the fixed classes with the colour class; for example, Success gives "info-pill
        /// chip-primary my-1 ml-n1".
        /// </summary>
        private string PillDerivedClass
        {
            get
            {
                return new CssBuilder("info-pill")
                    .AddClass(ColorClass)
                    .AddClass("my-1 ml-n1")
                    .Build();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "unread-chip");
            builder.AddAttribute(2, ScopeId);
            builder.OpenComponent<OpBadge>(3);
            builder.AddComponentParameter(4, "Class", "unread-chip-full");
            builder.AddComponentParameter(5, "Color", Color);
            builder.AddComponentParameter(6, "Text", Text);
            builder.AddComponentParameter(7, "EndIcon", Icon);
            builder.AddComponentParameter(8, "Variant", BadgeVariant.Secondary);
            // The method group is turned into a RenderFragment, so the badge decides where the
            // pill is drawn.
            builder.AddComponentParameter(9, "StartContent", (RenderFragment)RenderPill);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderPill(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", PillDerivedClass);
            builder.AddAttribute(12, ScopeId);
            builder.OpenComponent<BrirobexText>(13);
            // PillTextColor defaults to FontColor.Default and is passed on as a nullable value.
            builder.AddComponentParameter(14, "Color", (FontColor?)PillTextColor);
            builder.AddComponentParameter(15, "Size", FontSize.Xs);
            builder.AddComponentParameter(16, "Weight", FontWeight.SemiBold);
            // The pill text sits in its own nested fragment, so it is written only when the text
            // component renders its child content.
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, PillText)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
