using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Buttons
{
    /// <summary>
    /// Icon-only counterpart of BrirobexButton, without loading, link or width support.
    /// </summary>
    public class BrirobexIconButton : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "brirobex-btn-wrap " + Class);
            builder.AddAttribute(2, "style", Style);
            builder.OpenComponent<MudBlazor.MudIconButton>(3);
            builder.AddComponentParameter(4, "Icon", Icon);
            builder.AddComponentParameter(5, "Disabled", Disabled);
            // Unlike BrirobexButton, the selected class is kept even when disabled.
            builder.AddComponentParameter(6, "Class", $"brirobex-btn brirobex-icon-btn {ButtonTypeClass} {ButtonSizeClass} {ButtonClass} {(Selected ? "is-selected" : "")}");
            builder.AddComponentParameter(7, "Style", ButtonStyle);
            builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddComponentParameter(9, "DropShadow", false);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the icon.
        /// </summary>
        [Parameter]
        public string Icon { get; set; }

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
        /// Sets the color.
        /// </summary>
        [Parameter]
        public ButtonType Type { get; set; }

        /// <summary>
        /// Sets the size of the button.
        /// </summary>
        [Parameter]
        public ButtonSize Size { get; set; } = ButtonSize.Md;

        /// <summary>
        /// Plain EventCallback, so the handler gets no mouse event arguments.
        /// </summary>
        [Parameter]
        public EventCallback OnClick { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public string ButtonStyle { get; set; }

        [Parameter]
        public string ButtonClass { get; set; }

        /// <summary>
        /// Supports some types BrirobexButton lacks; TertiaryBlue shares the tertiary class and
        /// unlisted types fall back to primary.
        /// </summary>
        private string ButtonTypeClass => Type switch
        {
            ButtonType.Primary => "btn-primary",
            ButtonType.Secondary => "btn-secondary",
            ButtonType.Tertiary => "btn-tertiary",
            ButtonType.TertiaryBlue => "btn-tertiary",
            ButtonType.TertiaryDashed => "btn-tertiary-dashed",
            ButtonType.TertiaryText => "btn-tertiary-text",
            ButtonType.GrayBorder => "btn-gray-border",
            ButtonType.Destructive => "btn-destructive",
            ButtonType.SecondaryDestructive => "btn-secondary-destructive",
            ButtonType.SecondaryDestructiveBorderless => "btn-secondary-destructive-borderless",
            _ => "btn-primary",
        };

        /// <summary>
        /// Xs has no entry and falls back to "btn-md".
        /// </summary>
        private string ButtonSizeClass => Size switch
        {
            ButtonSize.Sm => "btn-sm",
            ButtonSize.Md => "btn-md",
            ButtonSize.Lg => "btn-lg",
            ButtonSize.Xl => "btn-xl",
            ButtonSize.Xxl => "btn-2xl",
            _ => "btn-md",
        };
    }
}
