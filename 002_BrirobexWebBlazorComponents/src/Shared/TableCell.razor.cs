/*
 * Renders a MudTd table cell. The caller's content is wrapped in a div that carries the Style,
 * Class and Title (tooltip) attributes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Shared;

public class TableCell : ComponentBase
{
    [Parameter] public string? Title { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string Style { get; set; } = "align-self: center;";
    [Parameter] public string Class { get; set; } = "d-flex flex-row";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            // The null fallbacks matter when a parameter is set to null explicitly. In that case
            // the attribute renders with an empty value instead of the default.
            content.AddAttribute(3, "style", Style ?? "");
            content.AddAttribute(4, "class", Class ?? "");
            content.AddAttribute(5, "title", Title ?? "");
            content.AddContent(6, ChildContent);
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
