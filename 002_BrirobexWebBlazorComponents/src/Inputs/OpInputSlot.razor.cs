/*
 * Renders one div around its child content, adding state classes for curved, disabled and invalid,
 * plus any class the caller passes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class OpInputSlot : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool Invalid { get; set; }
        [Parameter] public bool Curved { get; set; }
        [Parameter] public string Class { get; set; }
        /// <summary>
        /// Each true flag adds its state class, and a blank Class adds nothing.
        /// </summary>
        private string DerivedClass => $"op-input-slot{(Curved ? " is-curved" : null)}{(Disabled ? " is-disabled" : null)} {(Invalid ? " is-invalid" : null)}{(!string.IsNullOrWhiteSpace(Class) ? " " + Class : null)}";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", DerivedClass);
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}
