/*
 * Draws a loading placeholder for a contact field. A fixed 570 by 100 pixel flex column holds one
 * wave-animated rectangular MudSkeleton, so the field's space stays reserved until the real
 * content replaces it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Property;

public class ContactFieldLoading : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");
        builder.AddAttribute(2, "style", "width: 570px; height: 100px");
        builder.OpenComponent<MudSkeleton>(3);
        builder.AddComponentParameter(4, "SkeletonType", SkeletonType.Rectangle);
        builder.AddComponentParameter(5, "Animation", Animation.Wave);
        // Percent sizes make the skeleton fill the wrapper, so the placeholder's size is set only
        // by the style attribute above.
        builder.AddComponentParameter(6, "Height", "100%");
        builder.AddComponentParameter(7, "Width", "100%");
        builder.CloseComponent();
        builder.CloseElement();
    }
}
