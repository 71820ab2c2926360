/*
 * Renders Heading inside an h1 with the login-layout-card-heading class; a null Heading gives an
 * empty h1.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Authentication;

public class LoginLayoutHeading : ComponentBase
{
    [Parameter] public string Heading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddAttribute(1, "class", "login-layout-card-heading");
        builder.AddContent(2, Heading);
        builder.CloseElement();
    }
}
