/*
 * Renders the add-property route by hand through a render tree. It shows a page title from the
 * AddProperty resource, then a padded flex column holding the same text as an h5 heading. Below
 * the heading it places a PropertyInfo component with Creating set to true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Setup;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Property;

[Route("/properties/add")]
public class AddPropertyPage: ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.AddProperty);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex flex-column mt-2 ml-7 mr-5");

        builder.OpenComponent<MudText>(5);
        builder.AddComponentParameter(6, "Typo", Typo.h5);
        builder.AddComponentParameter(7, "class", "font-semi-bold my-4");
        // The heading text is passed as a ChildContent render fragment, so MudText writes it into
        // its own child builder when it renders, not into this tree.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.AddContent(9, Resource.AddProperty);
        }));
        builder.CloseComponent();

        builder.OpenComponent<PropertyInfo>(10);
        builder.AddComponentParameter(11, "Creating", true);
        builder.CloseComponent();

        // The two CloseElement calls close the inner styled div and then the outer div, matching
        // the two OpenElement calls above.
        builder.CloseElement();
        builder.CloseElement();
    }
}
