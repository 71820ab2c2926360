/*
 * Renders a padded, rounded column panel with a themed background and gap spacing, with the
 * caller's ChildContent inside it. The example, in-trial and start-trial widgets all draw their
 * bodies inside it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class WidgetContainer : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4 pa-4");
        builder.AddAttribute(2, "style", "background-color: var(--web-harvest-midnight-400); border-radius: 8px");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
