/*
 * Renders a horizontal "or" separator: a div holding two bar spans around a span whose text is the
 * localized Resource.@or string.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Forms;

public class OrDivider : ComponentBase
{
    private const string ScopeAttribute = "b-xs354a4vnn";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // One bar markup string is reused on both sides of the text.
        var bar = $"<span class=\"or-divider-bar\" {ScopeAttribute}></span>";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "or-divider");
        builder.AddAttribute(2, ScopeAttribute);
        builder.AddMarkupContent(3, bar + "\r\n    ");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, Resource.@or);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n    " + bar);
        builder.CloseElement();
    }
}
