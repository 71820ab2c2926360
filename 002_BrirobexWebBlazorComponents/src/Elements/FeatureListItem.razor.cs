/*
 * Renders one feature line as a paragraph that holds an icon span followed by a text span.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class FeatureListItem : ComponentBase
{
    [Parameter]
    public string? Icon { get; set; }

    [Parameter]
    public string? Text { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "p");
        builder.AddAttribute(1, "class", "feature-list-item");
        builder.AddAttribute(2, "b-rhih3ez12y");

        builder.OpenElement(3, "span");
        // Icon is appended as an extra class name, so it has to name a CSS class. A null Icon
        // leaves only feature-list-item-icon.
        builder.AddAttribute(4, "class", "feature-list-item-icon " + Icon);
        builder.AddAttribute(5, "b-rhih3ez12y");
        builder.CloseElement();

        // The literal whitespace between the two spans renders as a space between the icon and the
        // text.
        builder.AddMarkupContent(6, "\r\n    ");

        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "b-rhih3ez12y");
        builder.AddContent(9, Text);
        builder.CloseElement();

        builder.CloseElement();
    }
}
