/*
 * Renders its child content inside a div classed "brirobex-btn-group", adding "type-btn" for any
 * GroupType other than the enum's default value, and applies the caller's inline Style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Buttons
{
    public class BrirobexButtonGroup : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Comparing with default means the enum's zero value adds no type class.
            builder.AddAttribute(1, "class", "brirobex-btn-group " + (GroupType == default ? string.Empty : "type-btn"));
            builder.AddAttribute(2, "style", Style);
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the contents of the button group.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public ButtonGroupType GroupType { get; set; }

        [Parameter]
        public string Style { get; set; }
    }
}
