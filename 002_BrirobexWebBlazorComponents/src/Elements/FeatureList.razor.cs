/*
 * Wraps whatever child content the caller supplies in one feature-list div and adds no markup of
 * its own inside it. A null ChildContent leaves the div empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class FeatureList : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "feature-list");
        builder.AddAttribute(2, "b-o33gyargd3");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
