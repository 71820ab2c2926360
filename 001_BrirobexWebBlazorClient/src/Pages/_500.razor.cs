/*
 * Serves the /500 route with the empty anonymous layout, wrapping ErrorPage500 in a container
 * sized to the full viewport (100vh by 100vw) and setting its GoBackTwice parameter to true.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/500")]
public class _500 : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "style", "height: 100vh; width: 100vw;");
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.ErrorHandling.ErrorPage500>(2);
        __builder.AddComponentParameter(3, "GoBackTwice", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
