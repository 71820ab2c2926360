/*
 * Lays out one user option for a select. It shows a small avatar built from the name and image
 * address, then the name, then the username in gray book-weight text styled to clip with an
 * ellipsis.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Profile;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class UserSelectItemTemplate : ComponentBase
{
    [Parameter]
    public string Name { get; set; }
    [Parameter]
    public string Username { get; set; }
    [Parameter]
    public string ProfileImageUri { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-2 align-center");
        builder.OpenComponent<UserAvatar>(2);
        builder.AddComponentParameter(3, "Size", MudBlazor.Size.Small);
        builder.AddComponentParameter(4, "Name", Name);
        builder.AddComponentParameter(5, "ImageUri", ProfileImageUri);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n    ");
        builder.OpenElement(7, "span");
        builder.AddContent(8, Name);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n    ");
        builder.OpenElement(10, "span");
        builder.AddAttribute(11, "class", "font-book");
        // Overflow is hidden and an ellipsis requested here. Whether the username is actually cut
        // depends on the width and wrapping that the surrounding layout gives this span.
        builder.AddAttribute(12, "style", "color: var(--web-gray-600);overflow: hidden;text-overflow: ellipsis;");
        builder.AddContent(13, Username);
        builder.CloseElement();
        builder.CloseElement();
    }
}
