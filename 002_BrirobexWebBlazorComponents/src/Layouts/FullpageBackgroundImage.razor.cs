/*
 * Renders one empty div whose background is ImagePath, with the caller's Style and Class appended
 * to the base inline style and "background-image" class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Layouts;

public class FullpageBackgroundImage : ComponentBase
{
    [Parameter]
    public string ImagePath { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public string Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // String concatenation turns a null ImagePath or Style into empty text, so a missing path
        // gives "background-image: url();" rather than an exception.
        builder.AddAttribute(1, "style", "background-image: url(" + ImagePath + ");" + Style);
        builder.AddAttribute(2, "class", "background-image " + Class);
        builder.AddAttribute(3, "alt");
        builder.CloseElement();
    }
}
