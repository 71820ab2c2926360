/*
 * Renders one sidebar entry: a div with the configured class that holds a fixed logo image and the
 * Text parameter in a MudText styled white.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public partial class SideBarItem : ComponentBase
    {
        [Parameter]
        public string?  Text { get; set; }

        /// <summary>
        /// Defaults to "sidebar-item"; a caller-supplied value replaces this default rather than
        /// adding to it.
        /// </summary>
        [Parameter]
        public string?  Class { get; set; } = "sidebar-item";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Class);
            // The image markup is a constant string and does not depend on any parameter.
            builder.AddMarkupContent(2, "<img src=\"_content/Brirobex.WebBlazor.Components/images/logo_green.png\" class=\"sidebar-item-image\">");
            builder.OpenComponent<MudText>(3);
            builder.AddComponentParameter(4, "Class", "white-text");
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, Text)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
