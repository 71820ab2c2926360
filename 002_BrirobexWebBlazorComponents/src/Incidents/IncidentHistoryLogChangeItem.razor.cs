/*
 * Renders one before/after comparison for a single Change: a title, then a "before" column and an
 * "after" column divided by a vertical separator. Each column shows its line list when it has
 * entries. When the list is empty, the column falls back to the single string, or to
 * Resource.NotSet if that string is null, empty or whitespace. Change, BeforeLines and AfterLines
 * are read without null checks, so all three must be set before rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Incidents
{
    public class IncidentHistoryLogChangeItem : ComponentBase
    {
        /// <summary>
        /// Must be non-null before the first render, since the title and both line lists are read
        /// unguarded.
        /// </summary>
        [Parameter] public Change Change { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "body-1 text-primary font-semi-bold mt-3");
            __builder.AddAttribute(2, "b-pi4rdnymeb");
            __builder.AddContent(3, Change.Title);
            __builder.CloseElement();
            __builder.AddMarkupContent(4, "\r\n");

            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "change-container");
            __builder.AddAttribute(7, "b-pi4rdnymeb");

            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "before");
            __builder.AddAttribute(10, "b-pi4rdnymeb");
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "caption-1 text-secondary bold-loose");
            __builder.AddAttribute(13, "b-pi4rdnymeb");
            // The column label is upper-cased with the invariant culture, so the casing does not
            // depend on the user's locale.
            __builder.AddContent(14, Resource.Before.ToUpperInvariant());
            __builder.CloseElement();
            foreach (var line in Change.BeforeLines)
            {
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "body-2 text-primary");
                __builder.AddAttribute(17, "b-pi4rdnymeb");
                __builder.AddContent(18, line);
                __builder.CloseElement();
            }
            // The single-string fallback is used only when there are no lines. With two
            // BeforeLines, two divs appear and Before is ignored. With no lines and Before equal
            // to "  ", NotSet is shown.
            if (Change.BeforeLines.Count == 0)
            {
                var beforeText = string.IsNullOrWhiteSpace(Change.Before) ? Resource.NotSet : Change.Before;

                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "body-2 text-primary");
                __builder.AddAttribute(21, "b-pi4rdnymeb");
                __builder.AddContent(22, beforeText);
                __builder.CloseElement();
            }
            __builder.CloseElement();

            __builder.AddMarkupContent(23, "\r\n    <div class=\"vertical-separator\" b-pi4rdnymeb></div>\r\n    ");

            __builder.OpenElement(24, "div");
            __builder.AddAttribute(25, "class", "after");
            __builder.AddAttribute(26, "b-pi4rdnymeb");
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "class", "caption-1 text-secondary bold-loose");
            __builder.AddAttribute(29, "b-pi4rdnymeb");
            __builder.AddContent(30, Resource.After.ToUpperInvariant());
            __builder.CloseElement();
            foreach (var line in Change.AfterLines)
            {
                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "body-2 text-primary");
                __builder.AddAttribute(33, "b-pi4rdnymeb");
                __builder.AddContent(34, line);
                __builder.CloseElement();
            }
            // The same fallback as the before column, applied to AfterLines and After.
            if (Change.AfterLines.Count == 0)
            {
                var afterText = string.IsNullOrWhiteSpace(Change.After) ? Resource.NotSet : Change.After;

                __builder.OpenElement(35, "div");
                __builder.AddAttribute(36, "class", "body-2 text-primary");
                __builder.AddAttribute(37, "b-pi4rdnymeb");
                __builder.AddContent(38, afterText);
                __builder.CloseElement();
            }
            __builder.CloseElement();

            __builder.CloseElement();
        }
    }
}
