/*
 * Renders ChildContent inside one op-stepper div that carries the caller's inline Style. A null
 * Style leaves the style attribute out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class OpProgressSteps : ComponentBase
{
    [Parameter] 
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "op-stepper");
        builder.AddAttribute(2, "style", Style);
        builder.AddAttribute(3, "b-xh64c5t4z0");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
