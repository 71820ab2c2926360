/*
 * Renders an important-note line inside a BrirobexText component and passes the caller's Style and
 * Class through unchanged. The child content is a semi-bold localized label followed by the
 * localized note text, both taken from the Resource strings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Registration;

public class RegImportantNote : ComponentBase
{
    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public string Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Style", Style);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(4, "span");
            contentBuilder.AddAttribute(5, "class", "font-semi-bold mr-1");
            contentBuilder.AddContent(6, Resource.ImportantNote);
            contentBuilder.CloseElement();
            // Whitespace markup between the label span and the note text makes the two render with
            // a space between them, in addition to the mr-1 margin.
            contentBuilder.AddMarkupContent(7, "\r\n    ");
            contentBuilder.AddContent(8, Resource.ImportantNoteContent);
        }));
        builder.CloseComponent();
    }
}
