/*
 * Renders a right-chevron icon div whose "is-selected" class is switched on and off by IsSelected.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Elements;

public class TabChevron : ComponentBase
{
    private const string ScopeId = "b-77ogvumnj1";

    [Parameter]
    public bool IsSelected { get; set; }

    private string RootClass
    {
        get
        {
            var cssBuilder = new CssBuilder("tab-chevron icon-chevron-right");
            // With IsSelected true the result is "tab-chevron icon-chevron-right is-selected";
            // otherwise it is the first two classes alone.
            cssBuilder = cssBuilder.AddClass("is-selected", IsSelected);
            return cssBuilder.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", RootClass);
        builder.AddAttribute(2, ScopeId);
        builder.CloseElement();
    }
}
