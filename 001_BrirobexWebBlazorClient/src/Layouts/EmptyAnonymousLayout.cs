/*
 * Renders the routed page body inside a single div with the class page, adding no other markup or
 * services.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Client.Layouts;

public class EmptyAnonymousLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page");
        builder.AddAttribute(2, "b-im4w13ohh4");
        builder.AddContent(3, Body);
        builder.CloseElement();
    }
}
