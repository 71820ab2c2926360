/*
 * Wraps ChildContent in a vertical, centered flex column that always shows a vertical scrollbar.
 * The caller's Class and Style are appended to the fixed class list and inline style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Layouts;

public class ScrollView : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public string? Class { get; set; }
    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class becomes empty text here, leaving only a trailing space.
        builder.AddAttribute(1, "class", "d-flex flex-column align-center " + Class);
        builder.AddAttribute(2, "style", "overflow-y:scroll;" + Style);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
