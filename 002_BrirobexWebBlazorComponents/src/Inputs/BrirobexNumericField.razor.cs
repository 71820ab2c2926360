/*
 * Subclasses MudBlazor's numeric field; it sets the outlined variant in the constructor, where a
 * Variant parameter set later still overrides it, and wraps the base output in an extra div.
 */
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class BrirobexNumericField<T> : MudNumericField<T>
    {
        public BrirobexNumericField()
        {
            Variant = MudBlazor.Variant.Outlined;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            base.BuildRenderTree(builder);
            builder.CloseElement();
        }
    }
}
