/*
 * Renders a styled wrapper div around a MudButton and turns its own parameters into CSS class
 * strings and MudButton parameters on each render. Private computed properties map type, size,
 * icon size and width to class or style text and are evaluated fresh every time BuildRenderTree
 * runs, so no state is cached between renders. While Loading is true the button is disabled and
 * its icons are cleared. A spinner is drawn over the child content, which stays in the tree but
 * gets the "invisible" class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;


namespace Brirobex.WebBlazor.Components.Buttons
{
    public class BrirobexButton : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // WidthStyle comes before the caller's Style, so a width the caller declares later in
            // the same style attribute overrides it.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", WidthStyle + Style);
            builder.AddAttribute(2, "class", "brirobex-btn-wrap " + Class);
            builder.OpenComponent<MudButton>(3);
            // Blank segments only add spaces. With Type Primary, Size Md and no IconSize the
            // result starts "brirobex-btn btn-primary btn-md". "is-selected" is dropped when
            // Disabled is set, but Loading does not drop it.
            builder.AddComponentParameter(4, "Class", $"brirobex-btn {ButtonTypeClass} {ButtonSizeClass} {IconSizeClass} {ButtonClass} {(Selected && !Disabled ? "is-selected" : "")}");
            // The width goes on both the wrapper and the inner MudButton, so the button fills the
            // wrapper that was sized for it.
            builder.AddComponentParameter(5, "Style", WidthStyle + " " + ButtonStyle);
            // Uses _disabled rather than Disabled, so clicks are also blocked while Loading.
            builder.AddComponentParameter(6, "Disabled", _disabled);
            builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            // Icons are blanked while loading so that only the spinner shows.
            builder.AddComponentParameter(8, "StartIcon", Loading ? "" : StartIcon);
            builder.AddComponentParameter(9, "EndIcon", Loading ? "" : EndIcon);
            builder.AddComponentParameter(10, "FullWidth", FullWidth);
            builder.AddComponentParameter(11, "DropShadow", false);
            builder.AddComponentParameter(12, "HtmlTag", HtmlTag);
            builder.AddComponentParameter(13, "Href", Href);
            // "_blank" only has a visible effect when the tag is a link with Href set; otherwise
            // an empty target is passed.
            builder.AddComponentParameter(14, "Target", OpenLinkInNewTab ? "_blank" : "");
            builder.AddComponentParameter(15, "ButtonType", HtmlButtonType);
            // Attributes that no parameter matched are forwarded to the inner MudButton, not to
            // the wrapper div.
            builder.AddComponentParameter(16, "UserAttributes", UserAttributes);
            // The child content is a delegate that runs when MudButton renders it, so the sequence
            // numbers inside belong to that nested fragment.
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                if (Loading)
                {
                    // The spinner sits in an absolutely positioned div, so it overlays the content
                    // instead of pushing it aside.
                    content.OpenElement(18, "div");
                    content.AddAttribute(19, "class", "absolute pt-1");
                    content.OpenComponent<CssLoadingSpinner>(20);
                    content.AddComponentParameter(21, "Size", LoadingSpinnerSize);
                    content.AddComponentParameter(22, "Color", "var(--web-gray-500)");
                    content.CloseComponent();
                    content.CloseElement();
                }

                // The content is rendered even while loading. Only its class changes, so it is
                // never removed from the tree.
                content.OpenElement(23, "div");
                content.AddAttribute(24, "class", Loading ? "invisible" : "");
                content.AddContent(25, ChildContent);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the contents of the button.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Mapped to a colour class by ButtonTypeClass. Unlisted values fall back to the primary
        /// style.
        /// </summary>
        [Parameter]
        public ButtonType Type { get; set; }

        /// <summary>
        /// Controls if the button is disabled.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Controls if the button is selected.
        /// </summary>
        [Parameter]
        public bool Selected { get; set; }

        /// <summary>
        /// Sets the size of the button.
        /// </summary>
        [Parameter]
        public ButtonSize Size { get; set; } = ButtonSize.Md;

        [Parameter]
        public EventCallback<MouseEventArgs> OnClick { get; set; }

        [Parameter]
        public string StartIcon { get; set; }

        [Parameter]
        public string EndIcon { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public string ButtonClass { get; set; }

        [Parameter]
        public string ButtonStyle { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public string Width { get; set; }

        /// <summary>
        /// Defines the HTML tag that renders as BrirobexButton.
        /// </summary>
        [Parameter]
        public string HtmlTag { get; set; } = "button";

        /// <summary>
        /// Provides a link in case the HtmlTag is set to "a".
        /// </summary>
        [Parameter]
        public string Href { get; set; }

        /// <summary>
        /// When true, this disables the button, clears both icons and shows the spinner.
        /// </summary>
        [Parameter]
        public bool Loading { get; set; }

        /// <summary>
        /// Sets the Html button type.
        /// </summary>
        [Parameter]
        public MudBlazor.ButtonType HtmlButtonType { get; set; }

        /// <summary>
        /// Open in new window(tab).
        /// </summary>
        [Parameter]
        public bool OpenLinkInNewTab { get; set; }

        /// <summary>
        /// Unmatched attributes passed on to the button.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new();

        /// <summary>
        /// Nullable. When null, no icon class is added, whereas Size falls back to btn-md.
        /// </summary>
        [Parameter]
        public ButtonSize? IconSize { get; set; }

        private bool _disabled => Disabled || Loading;

        /// <summary>
        /// TertiaryBlue shares the tertiary class, and every value not listed here, including types
        /// only the icon button styles, renders as btn-primary.
        /// </summary>
        private string ButtonTypeClass => Type switch
        {
            ButtonType.Primary => "btn-primary",
            ButtonType.Secondary => "btn-secondary",
            ButtonType.Tertiary => "btn-tertiary",
            ButtonType.TertiaryBlue => "btn-tertiary",
            ButtonType.TertiaryText => "btn-tertiary-text",
            ButtonType.PrimaryText => "btn-primary-text",
            ButtonType.Destructive => "btn-destructive",
            ButtonType.SecondaryDestructive => "btn-secondary-destructive",
            ButtonType.PrimaryLink => "btn-primary-link",
            ButtonType.Warning => "btn-warning",
            _ => "btn-primary",
        };

        /// <summary>
        /// A null or unlisted IconSize yields an empty class.
        /// </summary>
        private string IconSizeClass => IconSize switch
        {
            ButtonSize.Xs => "btn-icon-xs",
            ButtonSize.Sm => "btn-icon-sm",
            ButtonSize.Md => "btn-icon-md",
            ButtonSize.Lg => "btn-icon-lg",
            ButtonSize.Xl => "btn-icon-xl",
            ButtonSize.Xxl => "btn-icon-2xl",
            _ => "",
        };

        private string ButtonSizeClass => Size switch
        {
            ButtonSize.Xs => "btn-xs",
            ButtonSize.Sm => "btn-sm",
            ButtonSize.Md => "btn-md",
            ButtonSize.Lg => "btn-lg",
            ButtonSize.Xl => "btn-xl",
            ButtonSize.Xxl => "btn-2xl",
            _ => "btn-md",
        };

        /// <summary>
        /// Sm and Md both give a small spinner, and Lg gives FontSize.Md. Xs and any other value
        /// fall to FontSize's default value.
        /// </summary>
        private FontSize LoadingSpinnerSize => Size switch
        {
            ButtonSize.Sm => FontSize.Sm,
            ButtonSize.Md => FontSize.Sm,
            ButtonSize.Lg => FontSize.Md,
            ButtonSize.Xl => FontSize.Lg,
            ButtonSize.Xxl => FontSize.Xl,
            _ => default,
        };

        /// <summary>
        /// FullWidth wins over Width. With FullWidth false and Width "240px" the result is "width:
        /// 240px;". A null or whitespace Width gives an empty string.
        /// </summary>
        private string WidthStyle => FullWidth ? "width: 100%;" : !string.IsNullOrWhiteSpace(Width) ? $"width: {Width};" : string.Empty;
    }
}
