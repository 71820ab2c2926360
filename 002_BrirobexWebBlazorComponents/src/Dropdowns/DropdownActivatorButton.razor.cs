/*
 * Renders the dropdown activator: a button that forwards clicks to OnClick and shows the caller's
 * content followed by a chevron icon. The icon gains an "is-open" class while IsOpen is true,
 * letting CSS restyle it. The button does not toggle any state itself, so the parent must flip
 * IsOpen in its OnClick handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Dropdowns;

public class DropdownActivatorButton : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public bool IsOpen { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "button");
        __builder.AddAttribute(1, "class", "dropdown-activator");
        __builder.AddAttribute(2, "onclick", OnClick);
        __builder.AddContent(4, ChildContent);
        __builder.AddMarkupContent(5, "\r\n    ");
        __builder.OpenComponent<MudIcon>(6);
        // Gives "dropdown-activator-icon is-open" when open, and the base class plus a trailing
        // space when closed.
        __builder.AddComponentParameter(7, "Class", (System.String)("dropdown-activator-icon " + (IsOpen ? "is-open" : string.Empty)));
        __builder.AddComponentParameter(8, "Icon", (System.String)("icon-chevron-down"));
        __builder.AddComponentParameter(9, "Size", (MudBlazor.Size)(Size.Medium));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
