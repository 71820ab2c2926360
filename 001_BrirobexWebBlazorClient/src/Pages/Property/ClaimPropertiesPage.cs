/*
 * Serves two routes with one page: it sets the title from the NavPropertiesClaim resource and
 * renders the ClaimProperties component inside a div with ma-8 spacing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Setup;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Property;

[Route("/properties/claim")]
[Route("/ClaimPropertiesLoggedIn")]
public class ClaimPropertiesPage: ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.NavPropertiesClaim);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "ma-8");
        builder.OpenComponent<ClaimProperties>(4);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
