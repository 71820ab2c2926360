/*
 * Renders a quotation: the quote text in a larger semi-bold style, then an author block with the
 * author's name and, beneath it, their title in caption size, all in the same grey. Text styling
 * is handed to BrirobexText components. Each one gets its own size, weight and colour, plus a
 * child fragment carrying one of the three string parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.OSI.BiosecurityInfo
{
    public class Quote : ComponentBase
    {
        [Parameter] public string Text { get; set; }

        [Parameter] public string Author { get; set; }

        [Parameter] public string AuthorTitle { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "quote");
            // The b-isjuzx4c6f attribute applies scoped CSS; it is set only on plain elements, not
            // on the BrirobexText components.
            __builder.AddAttribute(2, "b-isjuzx4c6f");
            __builder.OpenComponent<BrirobexText>(3);
            // Parameters are passed by name with boxed enum values, so these names must match
            // BrirobexText's parameter properties, or Blazor fails when it sets them at render
            // time.
            __builder.AddComponentParameter(4, "Size", (object)FontSize.ExtraMedium);
            __builder.AddComponentParameter(5, "Weight", (object)FontWeight.SemiBold);
            __builder.AddComponentParameter(6, "Color", (object)FontColor.Grey500);
            // Child content is wrapped in a fragment so BrirobexText renders the quote with its
            // own size, weight and colour.
            __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(8, Text);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(9, "\r\n    ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "quote-author");
            __builder.AddAttribute(12, "b-isjuzx4c6f");
            __builder.OpenComponent<BrirobexText>(13);
            __builder.AddComponentParameter(14, "Size", (object)FontSize.Small);
            __builder.AddComponentParameter(15, "Weight", (object)FontWeight.Bold);
            __builder.AddComponentParameter(16, "Color", (object)FontColor.Grey500);
            __builder.AddAttribute(17, "ChildContent", (RenderFragment)(__builder2 =>
            {
                // The dash prefix is always shown: with Author null, the concatenation yields just
                // "— ".
                __builder2.AddContent(18, "— " + Author);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\r\n        ");
            // Opened inside the quote-author div, so the title follows the name within that block.
            __builder.OpenComponent<BrirobexText>(20);
            __builder.AddComponentParameter(21, "Size", (object)FontSize.Caption);
            __builder.AddComponentParameter(22, "Weight", (object)FontWeight.Regular);
            __builder.AddComponentParameter(23, "Color", (object)FontColor.Grey500);
            __builder.AddAttribute(24, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(25, AuthorTitle);
            }));
            __builder.CloseComponent();
            // Closes quote-author first, then the outer quote div; these must pair with the two
            // OpenElement calls in reverse order.
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
