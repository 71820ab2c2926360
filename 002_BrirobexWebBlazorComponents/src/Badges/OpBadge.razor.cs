/*
 * Renders a badge: a text paragraph with optional start and end icons and optional start content.
 * The badge is a clickable button when OnClick has a handler; otherwise it is a div that can carry
 * a small cancel icon button. The Color, Size and Variant parameters are turned into CSS class
 * names by switch properties. DerivedClass joins those names with the caller's Class and with
 * flags for the attached callbacks through MudBlazor's CssBuilder. All these properties are
 * recomputed on every render, so a parameter change shows on the next render. Nothing is emitted
 * while IsVisible is false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Badges
{
    public partial class OpBadge : ComponentBase
    {
        [Parameter] public BadgeColor Color { get; set; }
        [Parameter] public BadgeSize Size { get; set; } = BadgeSize.Sm;
        [Parameter] public BadgeVariant Variant { get; set; }
        /// <summary>
        /// When false, BuildRenderTree emits nothing, whether or not OnClick is set.
        /// </summary>
        [Parameter] public bool IsVisible { get; set; } = true;
        [Parameter] public string? Text { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public string? Style { get; set; }
        /// <summary>
        /// Appended as-is to the icon span's class list, so it is expected to be a CSS icon class
        /// name; null or whitespace skips the span.
        /// </summary>
        [Parameter] public string? StartIcon { get; set; }
        [Parameter] public string? EndIcon { get; set; }
        [Parameter] public bool Disabled { get; set; }
        /// <summary>
        /// Having a delegate here picks the button layout and adds is-clickable to DerivedClass.
        /// </summary>
        [Parameter] public EventCallback OnClick { get; set; }
        /// <summary>
        /// Having a delegate here adds has-cancel-action and, in the div layout only, draws the
        /// cancel icon button that invokes it.
        /// </summary>
        [Parameter] public EventCallback CancelAction { get; set; }
        [Parameter] public RenderFragment? StartContent { get; set; }

        /// <summary>
        /// Every size maps to icon-xs, so the icon size never changes with Size.
        /// </summary>
        private string IconSizeClass => Size switch
        {
            BadgeSize.Xs => "icon-xs",
            BadgeSize.Sm => "icon-xs",
            BadgeSize.Md => "icon-xs",
            _            => "icon-xs"
        };

        /// <summary>
        /// Md gives body-2 and Xs gives caption-2; Medium and any undefined value fall back to
        /// caption-1, the same as Sm.
        /// </summary>
        private string FontSizeClass => Size switch
        {
            BadgeSize.Xs => "caption-2",
            BadgeSize.Sm => "caption-1",
            BadgeSize.Md => "body-2",
            _            => "caption-1"
        };

        /// <summary>
        /// Only Xs uses font-regular; every other size is medium weight.
        /// </summary>
        private string FontWeightClass => Size switch
        {
            BadgeSize.Xs => "font-regular",
            BadgeSize.Sm => "font-medium",
            BadgeSize.Md => "font-medium",
            _            => "font-medium"
        };
        
        /// <summary>
        /// Example: Color Success, Size Md, Variant Secondary, Class "x" and an OnClick handler
        /// build "op-badge op-badge-color-success op-badge-md op-badge-secondary x is-clickable".
        /// </summary>
        private string DerivedClass
            => new CssBuilder("op-badge")
                .AddClass(ColorClass)
                .AddClass(SizeClass)
                .AddClass(VariantClass)
                .AddClass(Class)
                .AddClass("has-cancel-action", CancelAction.HasDelegate)
                .AddClass("is-clickable", OnClick.HasDelegate)
                .Build();

        /// <summary>
        /// Unlike the other switches, an undefined Color value (for example an int cast to
        /// BadgeColor) has no fallback and throws ArgumentOutOfRangeException during rendering.
        /// </summary>
        private string ColorClass
            => Color switch
            {
                BadgeColor.Default  => "op-badge-color-default",
                BadgeColor.New      => "op-badge-color-new",
                BadgeColor.Info     => "op-badge-color-info",
                BadgeColor.Success  => "op-badge-color-success",
                BadgeColor.Warning  => "op-badge-color-warning",
                BadgeColor.Error    => "op-badge-color-error",
                BadgeColor.Critical => "op-badge-color-critical",
                BadgeColor.Misc     => "op-badge-color-misc",
                BadgeColor.Gray     => "op-badge-color-gray",
                BadgeColor.Primary  => "op-badge-color-primary",
                _                   => throw new ArgumentOutOfRangeException(nameof(Color), Color, null)
            };

        /// <summary>
        /// Medium and undefined values get op-badge-sm, matching the Sm default of the Size
        /// parameter.
        /// </summary>
        private string SizeClass
            => Size switch
            {
                BadgeSize.Xs => "op-badge-xs",
                BadgeSize.Sm => "op-badge-sm",
                BadgeSize.Md => "op-badge-md",
                _            => "op-badge-sm"
            };

        /// <summary>
        /// Tertiary is still mapped despite being obsolete; Outlined and undefined values fall to
        /// op-badge-primary.
        /// </summary>
        private string VariantClass
            => Variant switch
            {
                BadgeVariant.Secondary => "op-badge-secondary",
                BadgeVariant.Tertiary  => "op-badge-tertiary",
                BadgeVariant.Primary   => "op-badge-primary",
                _                      => "op-badge-primary"
            };

        /// <summary>
        /// With OnClick set and IsVisible true, the badge renders as a button and returns early.
        /// Disabled disables the button, and the cancel button is not drawn, even though DerivedClass
        /// still adds has-cancel-action.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (OnClick.HasDelegate && IsVisible)
            {
                // The button has no type attribute; the preventDefault on onclick below keeps it
                // from submitting an enclosing form.
                __builder.OpenElement(0, "button");
                __builder.AddAttribute(1, "class", DerivedClass);
                __builder.AddAttribute(2, "style", Style);
                __builder.AddAttribute(2, "disabled", Disabled);
                // Adapts the parameterless OnClick callback to the MouseEventArgs handler that the
                // onclick attribute expects.
                __builder.AddAttribute<MouseEventArgs>(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                __builder.AddEventPreventDefaultAttribute(4, "onclick", true);
                // Stops the click from bubbling, so handlers on ancestor elements do not also fire
                // when the badge is clicked.
                __builder.AddEventStopPropagationAttribute(5, "onclick", true);
                // Scope attribute that this component's isolated CSS selectors match, added to
                // each element it creates.
                __builder.AddAttribute(6, "b-lgqpqgwk9f");
                if (!string.IsNullOrWhiteSpace(StartIcon))
                {
                    __builder.OpenElement(7, "span");
                    __builder.AddAttribute(8, "class", "op-badge-icon op-badge-start-icon " + IconSizeClass + " " + StartIcon);
                    __builder.AddAttribute(9, "b-lgqpqgwk9f");
                    __builder.CloseElement();
                }
                __builder.AddContent(10, StartContent);
                __builder.AddMarkupContent(11, "\r\n\r\n        ");
                __builder.OpenElement(12, "p");
                // Example: Size Xs gives "op-badge-text caption-2 font-regular", and Size Sm gives
                // "op-badge-text caption-1 font-medium".
                __builder.AddAttribute(13, "class", "op-badge-text " + FontSizeClass + " " + FontWeightClass);
                __builder.AddAttribute(14, "b-lgqpqgwk9f");
                __builder.AddContent(15, Text);
                __builder.CloseElement();
                if (!string.IsNullOrWhiteSpace(EndIcon))
                {
                    __builder.OpenElement(16, "span");
                    __builder.AddAttribute(17, "class", "op-badge-icon op-badge-end-icon " + IconSizeClass + " " + EndIcon);
                    __builder.AddAttribute(18, "b-lgqpqgwk9f");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                return;
            }

            if (IsVisible)
            {
                // Sequence numbers continue on from the button branch, so adding or removing
                // OnClick makes the diff replace the element rather than patch it.
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", DerivedClass);
                __builder.AddAttribute(21, "style", Style);
                // A boolean attribute value: Blazor writes the attribute when Disabled is true and
                // omits it when false.
                __builder.AddAttribute(22, "disabled", Disabled);
                __builder.AddAttribute(23, "b-lgqpqgwk9f");
                if (!string.IsNullOrWhiteSpace(StartIcon))
                {
                    __builder.OpenElement(24, "span");
                    __builder.AddAttribute(25, "class", "op-badge-icon op-badge-start-icon " + IconSizeClass + " " + StartIcon);
                    __builder.AddAttribute(26, "b-lgqpqgwk9f");
                    __builder.CloseElement();
                }
                __builder.AddContent(27, StartContent);
                __builder.AddMarkupContent(28, "\r\n\r\n        ");
                __builder.OpenElement(29, "p");
                __builder.AddAttribute(30, "class", "op-badge-text " + FontSizeClass + " " + FontWeightClass);
                __builder.AddAttribute(31, "b-lgqpqgwk9f");
                __builder.AddContent(32, Text);
                __builder.CloseElement();
                if (!string.IsNullOrWhiteSpace(EndIcon))
                {
                    __builder.OpenElement(33, "span");
                    __builder.AddAttribute(34, "class", "op-badge-icon op-badge-end-icon " + IconSizeClass + " " + EndIcon);
                    __builder.AddAttribute(35, "b-lgqpqgwk9f");
                    __builder.CloseElement();
                }
                if (CancelAction.HasDelegate)
                {
                    // Small MudBlazor icon button showing icon-x-close; its click invokes
                    // CancelAction, adapted to the MouseEventArgs form the button expects.
                    __builder.OpenComponent<MudBlazor.MudIconButton>(36);
                    __builder.AddComponentParameter(37, "Size", MudBlazor.Size.Small);
                    __builder.AddComponentParameter(38, "Icon", "icon-x-close");
                    __builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAction));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }
        }
    }
}
