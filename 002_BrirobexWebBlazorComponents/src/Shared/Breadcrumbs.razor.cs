/*
 * Renders a horizontal row of links. It starts with a home icon that links to the site root,
 * followed by one link for each entry in Items. Each entry shows a slash separator and then its
 * text, in brand-coloured small text. Entries appear in list order, and each one uses its own Href
 * as the anchor target.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Shared;

public class Breadcrumbs : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Parameter] public List<BreadCrumb> Items { get; set; } = new();

    public record BreadCrumb(string Text, string Href);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-2 align-center");
        builder.AddAttribute(2, "style", "cursor: pointer;");

        builder.OpenElement(4, "a");
        builder.AddAttribute(5, "href", "/");
        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "icon-home-02");
        builder.AddAttribute(9, "style", "margin-bottom: 1px; font-size:20px");
        builder.CloseElement();
        builder.CloseElement();

        // An empty Items list renders only the home link. Every loop pass reuses sequence numbers
        // 11 to 19, which is the usual pattern for repeated content in one spot of a render tree.
        foreach (var item in Items)
        {
            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "href", item.Href);
            builder.OpenComponent<BrirobexText>(14);
            builder.AddAttribute(15, "Color", (FontColor?)FontColor.Brand);
            builder.AddAttribute(16, "Size", FontSize.Sm);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                // The leading line break and spaces come before the slash, so each entry renders
                // as a separator followed by the item text.
                content.AddMarkupContent(18, "\r\n                / ");
                content.AddContent(19, item.Text);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
