using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using MudBlazor.Utilities;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Lists
{
    /// <summary>
    /// A list with a bold heading, rendered as ordered or unordered.
    /// </summary>
    public class BulletList : ComponentBase
    {
        /// <summary>
        /// The bold header text of the bullet list.
        /// </summary>
        [Parameter] public string BoldText { get; set; }

        /// <summary>
        /// The parameter for the bullet point of the list.
        /// </summary>
        [Parameter] public List<string> ListItems { get; set; }

        /// <summary>
        /// The list type of the bullet list, can either be ordered or unordered.
        /// </summary>
        [Parameter] public ListType ListType { get; set; }


        /// <summary>
        /// Passthrough class.
        /// </summary>
        [Parameter] public string Class { get; set; }

        /// <summary>
        /// Returns the assembled class for the list.
        /// </summary>
        private string? ClassList => new CssBuilder("list")
            .AddClass(Class)
            .Build();

        /// <summary>
        /// Renders the heading followed by the list items.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // ClassList always starts with "list" and adds the passthrough Class after it, so
            // callers extend the styling and cannot drop the base class.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ClassList);

            builder.OpenElement(2, "p");
            builder.AddAttribute(3, "class", "list-bold-paragraph");
            // The heading paragraph is rendered even when BoldText is null, giving an empty bold
            // line above the items.
            builder.AddContent(4, BoldText);
            builder.CloseElement();

            // Only Unordered and Ordered produce a list element; any other ListType value renders
            // the heading alone.
            if (ListType == ListType.Unordered)
            {
                builder.OpenElement(5, "ul");
                builder.AddAttribute(6, "style", "padding-left: 20px;");
                // ListItems must not be null here; an empty list renders an empty ul.
                foreach (var item in ListItems)
                {
                    // Items in the same loop reuse one sequence number, and Blazor tells them
                    // apart by their order.
                    builder.OpenElement(7, "li");
                    builder.OpenElement(8, "p");
                    builder.AddAttribute(9, "class", "list-paragraph");
                    builder.AddContent(10, item);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else if (ListType == ListType.Ordered)
            {
                // This branch matches the unordered one except for the ol tag and its own sequence
                // numbers, so changes to the markup need making in both.
                builder.OpenElement(11, "ol");
                builder.AddAttribute(12, "style", "padding-left: 20px;");
                foreach (var item in ListItems)
                {
                    builder.OpenElement(13, "li");
                    builder.OpenElement(14, "p");
                    builder.AddAttribute(15, "class", "list-paragraph");
                    builder.AddContent(16, item);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
