/*
 * Draws the toggle chip as a type="button" element that wraps an OpChip, passing Text, Size and
 * Icon through. For the Secondary variant it also supplies lead content: a circle that shows a
 * check icon while Selected is true. Clicks are routed to OnButtonClick, which either hands the
 * chip to its group or raises SelectedChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Brirobex.WebBlazor.Components.Chips;

public partial class OpToggleChip
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "button");
        __builder.AddAttribute(1, "class", DerivedClass);
        // An explicit button type keeps a click inside a form from submitting it.
        __builder.AddAttribute(2, "type", "button");
        __builder.AddAttribute(3, "disabled", Disabled);
        __builder.AddAttribute<MouseEventArgs>(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnButtonClick));
        global::Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 5, "onclick", true);
        // The click is stopped here, so an enclosing clickable element does not also react to it.
        global::Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 6, "onclick", true);
        __builder.AddAttribute(7, "b-f84tkeavc3");
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Chips.OpChip>(8);
        __builder.AddComponentParameter(9, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(this.Text));
        __builder.AddComponentParameter(10, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebBlazor.Components.Chips.OpChipSize>(Size));
        __builder.AddComponentParameter(11, "LeadIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Icon));
        // Lead content is switched on only for Secondary; the LeadContent fragment below is always
        // passed but draws nothing for other variants.
        __builder.AddComponentParameter(12, "HasLeadContent", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Variant == OpToggleChipVariant.Secondary));
        __builder.AddAttribute(13, "LeadContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            if (Variant == OpToggleChipVariant.Secondary)
            {
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "op-toggle-chip-circle");
                __builder2.AddAttribute(16, "b-f84tkeavc3");
                // The check icon exists only while Selected is true, so the circle is empty for an
                // unselected Secondary chip.
                if (Selected)
                {
                    __builder2.OpenElement(17, "span");
                    __builder2.AddAttribute(18, "class", "op-toggle-chip-icon icon2-check");
                    __builder2.AddAttribute(19, "b-f84tkeavc3");
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
