/*
 * Renders the property info tab: a page title and the PropertyInfo component for the cascaded
 * property id.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertySettingsTab : ComponentBase
{
    [CascadingParameter]
    public long PropertyId { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Brirobex.WebBlazor.Components.Shared.BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", Resource.Info);
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenElement(3, "div");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "d-flex flex-column mt-2 ml-7 mr-5");
        __builder.OpenComponent<Brirobex.WebBlazor.Components.Property.PropertyInfo>(6);
        // The cast to long? sends the value itself, so even an id of 0 arrives as 0 rather than
        // null.
        __builder.AddComponentParameter(7, "PropertyId", (long?)PropertyId);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
