/*
 * Renders ChildContent inside an anchor pointing at Href. The anchor is wrapped in an inline-block
 * div so the link can sit within running text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class HyperText : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// With this empty default the anchor still gets an href attribute, with an empty value.
    /// </summary>
    [Parameter]
    public string Href { get; set; } = "";

    [Parameter]
    public string Class { get; set; } = "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "display: inline-block");
        builder.AddAttribute(2, "b-9s92337huw");

        builder.OpenElement(3, "a");
        builder.AddAttribute(4, "class", Class);
        builder.AddAttribute(5, "href", Href);
        builder.AddAttribute(6, "b-9s92337huw");
        builder.AddContent(7, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
