/*
 * Renders a padded header bar that shows Title through ResponsiveText. It passes h4 and h6
 * typography together with the LgAndUp breakpoint, and ResponsiveText decides how they are used.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Shared;

public class HeaderBar : ComponentBase
{
    [Parameter] public string? Title { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header-bar px-8 py-2");
        builder.OpenComponent<ResponsiveText>(3);
        builder.AddAttribute(4, "Typo", Typo.h4);
        builder.AddAttribute(5, "InvertTypo", Typo.h6);
        builder.AddAttribute(6, "Breakpoint", Breakpoint.LgAndUp);
        // A null Title leaves the header bar without text.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, Title)));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
