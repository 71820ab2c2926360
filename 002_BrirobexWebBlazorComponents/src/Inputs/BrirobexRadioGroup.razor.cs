/*
 * Cascades itself to child radios, which register through AddRadio, and keeps each radio's Checked
 * flag equal to whether its value matches SelectedValue. A radio change goes through SetSelected
 * to SelectedValueChanged. The parent's new SelectedValue then flows back through the setter,
 * which updates all registered radios.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Inputs
{
    /// <summary>
    /// Container that cascades itself to BrirobexRadio children and keeps their Checked flags in line
    /// with SelectedValue.
    /// </summary>
    public class BrirobexRadioGroup<T> : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; } = default!;
        [Parameter] public RadioGroupLayout Layout { get; set; } = RadioGroupLayout.VerticalFlex;

        [Parameter]
        public T SelectedValue
        {
            get => _selectedValue;
            set
            {
                // Setting an equal value does nothing, so the radios are not re-flagged when the
                // parent re-renders with the same selection.
                if (ValueEquals(value, _selectedValue))
                    return;

                _selectedValue = value;
                // Each registered radio is re-flagged, e.g. selecting 2 among values 1, 2, 3
                // leaves only the second radio checked.
                _radios.ForEach(r => r.Checked = ValueEquals(r.Value, _selectedValue));
            }
        }

        [Parameter] public EventCallback<T> SelectedValueChanged { get; set; }
        [Parameter] public string? Style { get; set; }

        private readonly List<BrirobexRadio<T>> _radios = new();
        /// <summary>
        /// Generated once per group and used as the HTML name of all its radios.
        /// </summary>
        internal string Name { get; } = Guid.NewGuid().ToString();
        private T _selectedValue = default!;

        /// <summary>
        /// Maps the layout to a CSS class; any value not matched falls back to vertical-flex.
        /// </summary>
        private string Class => Layout switch
        {
            RadioGroupLayout.HorizontalFlex => "horizontal-flex",
            RadioGroupLayout.HorizontalGrid => "horizontal-grid",
            RadioGroupLayout.VerticalFlex => "vertical-flex",
            _ => "vertical-flex"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Class);
            builder.AddAttribute(2, "style", Style);

            builder.OpenComponent<CascadingValue<BrirobexRadioGroup<T>>>(3);
            builder.AddAttribute(4, "Value", this);
            builder.AddAttribute(5, "ChildContent", ChildContent);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Only raises the callback; _selectedValue and the Checked flags change when the parent
        /// binds the new value back.
        /// </summary>
        internal void SetSelected(BrirobexRadio<T> radio)
        {
            SelectedValueChanged.InvokeAsync(radio.Value);
        }

        internal void AddRadio(BrirobexRadio<T> radio)
        {
            // A new radio is checked at once if it matches the current selection; otherwise its
            // flag is left as it is.
            _radios.Add(radio);

            if (ValueEquals(radio.Value, _selectedValue))
                radio.Checked = true;
        }

        private bool ValueEquals(T value1, T value2)
        {
            return EqualityComparer<T>.Default.Equals(value1, value2);
        }
    }
}
