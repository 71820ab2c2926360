/*
 * Serves the add-visited-property route as a page title followed by a heading and a property form.
 * The form is opened in create mode with the visited-property flag set. The heading text comes
 * from BuildHeading, which is passed as the text component's child content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using MudBlazor;

namespace Brirobex.WebBlazor.Client.Pages.Properties.VisitedProperties;

[Route("/properties/visited/add")]
public class AddVisitedPropertyPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.AddVisitedProperty);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex flex-column mt-2 ml-7 mr-5");

        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.h5);
        builder.AddComponentParameter(8, "class", "font-semi-bold my-4");
        // BuildHeading uses sequence number 10, which falls between this parameter and the markup
        // at 11, so the numbers keep source order for render diffing.
        builder.AddAttribute(9, "ChildContent", new RenderFragment(BuildHeading));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n        ");

        builder.OpenComponent<PropertyInfo>(12);
        // Both flags are set to true together here, and the form component decides what they
        // change.
        builder.AddComponentParameter(13, "Creating", true);
        builder.AddComponentParameter(14, "IsAddingVisitedProperty", true);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildHeading(RenderTreeBuilder builder)
    {
        builder.AddContent(10, Resource.AddVisitedProperty);
    }
}
