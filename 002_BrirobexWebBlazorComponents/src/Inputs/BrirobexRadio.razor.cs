/*
 * Renders one native radio input inside its label and registers with the cascading group on
 * initialization. The group supplies the shared name and sets Checked, and a change event asks the
 * group to raise its selection callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Inputs
{
    /// <summary>
    /// A single radio input. It gets its group, its name and its checked state from the cascading
    /// BrirobexRadioGroup.
    /// </summary>
    public class BrirobexRadio<T> : ComponentBase
    {
        [CascadingParameter] public BrirobexRadioGroup<T> RadioGroup { get; set; } = default!;

        [Parameter] public T Value { get; set; } = default!;
        [Parameter] public RenderFragment ChildContent { get; set; } = null!;
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public string? Style { get; set; }
        
        /// <summary>
        /// Set only by the group: when this radio registers and whenever the group's SelectedValue
        /// changes. It is rendered as the checked attribute.
        /// </summary>
        internal bool Checked { get; set; }

        private readonly string _id = $"brirobex-radio-{Guid.NewGuid()}";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "for", _id);
            builder.AddAttribute(2, "class", "brirobex-radio");
            builder.AddAttribute(3, "style", Style);

            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "id", _id);
            builder.AddAttribute(6, "type", "radio");
            builder.AddAttribute(7, "value", Value?.ToString());
            // Every radio in a group gets the same generated name, so the browser lets only one of
            // them be checked at a time.
            builder.AddAttribute(8, "name", RadioGroup?.Name);
            builder.AddAttribute(9, "class", "brirobex-radio-input " + (Disabled ? "disabled" : ""));
            builder.AddAttribute(10, "disabled", Disabled);
            builder.AddAttribute(11, "checked", Checked);
            // A change only asks the group to raise SelectedValueChanged; the Checked flags update
            // once the parent passes the new SelectedValue back into the group.
            builder.AddAttribute(12, "onchange", EventCallback.Factory.Create(this, () => RadioGroup?.SetSelected(this)));
            builder.CloseElement();

            builder.AddContent(13, ChildContent);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registration happens on initialization, so a radio whose value already equals the
            // selection starts checked.
            RadioGroup?.AddRadio(this);
        }
    }
}
