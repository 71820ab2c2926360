/*
 * Renders an hr element with the op-divider class, plus any classes and inline style the caller
 * supplies.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Layouts;

public class OpDivider : ComponentBase
{
    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "hr");
        // A null Class leaves "op-divider " with a trailing space, which browsers ignore.
        __builder.AddAttribute(1, "class", "op-divider " + Class);
        __builder.AddAttribute(2, "style", Style);
        __builder.CloseElement();
    }
}
