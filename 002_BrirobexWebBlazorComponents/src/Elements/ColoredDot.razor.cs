/*
 * Draws a dot whose background is the Color parameter. It renders nothing at all while Color is
 * null, but an empty string still renders the div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class ColoredDot : ComponentBase
{
    [Parameter]
    public string? Color { get; set; }
    
    [Parameter]
    public string? Class { get; set; }
    
    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Color == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "color-dot " + Class);
        // Style is appended after the background colour, so a background-color inside Style
        // overrides Color.
        builder.AddAttribute(2, "style", "background-color: " + Color + ";" + Style);
        builder.AddAttribute(3, "b-uo6nfh69zj");
        builder.CloseElement();
    }
}
