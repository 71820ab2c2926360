/*
 * Renders a registration header as a div whose class switches between trial and regular header
 * styles based on IsTrial. The div holds an h1 with Heading and, only when Subheading has visible
 * text, an h2 beneath it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Registration;

public class RegisterLayoutHeader : ComponentBase
{
    [Parameter]
    public string Heading { get; set; }

    [Parameter]
    public string Subheading { get; set; }
    [Parameter]
    public bool IsTrial { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", IsTrial ? "register-layout-trial-header" : "register-layout-header");
        // Scoped CSS attribute that matches this component's isolated stylesheet; each element
        // here carries the same one, and those styles stop applying if it changes.
        builder.AddAttribute(2, "b-843qlnohh5");
        builder.OpenElement(3, "h1");
        builder.AddAttribute(4, "class", "register-layout-heading");
        builder.AddAttribute(5, "b-843qlnohh5");
        builder.AddContent(6, Heading);
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(Subheading))
        {
            builder.OpenElement(7, "h2");
            builder.AddAttribute(8, "class", "register-layout-subheading");
            builder.AddAttribute(9, "b-843qlnohh5");
            // The MarkupString cast inserts the subheading as raw HTML instead of encoded text, so
            // any tags in it render as elements.
            builder.AddContent(10, (MarkupString)Subheading);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
