/*
 * Subclasses MudBlazor's autocomplete and sets defaults in the constructor: text coerced to the
 * selected item, value reset on empty text, clearable, dense, full width, 225 maximum height,
 * outlined, and MaxItems cleared. The base output is wrapped in a div.
 */
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class BrirobexTextAutocomplete<T> : MudAutocomplete<T>
    {
        public BrirobexTextAutocomplete()
        {
            CoerceText = true;
            ResetValueOnEmptyText = true;
            Clearable = true;
            Dense = true;
            FullWidth = true;
            MaxHeight = 225;
            Variant = Variant.Outlined;
            MaxItems = null;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            base.BuildRenderTree(builder);
            builder.CloseElement();
        }
    }
}
