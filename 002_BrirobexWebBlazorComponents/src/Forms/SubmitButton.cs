/*
 * Renders a full-width, large BrirobexButton with HTML type submit, so clicking it submits the
 * enclosing form, such as an OpForm, instead of running a click handler. Loading, Disabled, Class
 * and Id pass straight through.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Forms;

public class SubmitButton : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexButton>(0);
        // MudBlazor.ButtonType is written in full because the imported Brirobex Enums namespace
        // also declares a ButtonType, which would make the short name ambiguous.
        builder.AddComponentParameter(1, "HtmlButtonType", MudBlazor.ButtonType.Submit);
        builder.AddComponentParameter(2, "FullWidth", true);
        builder.AddComponentParameter(3, "Size", ButtonSize.Lg);
        builder.AddComponentParameter(4, "Loading", Loading);
        builder.AddComponentParameter(5, "Class", Class);
        builder.AddComponentParameter(6, "Disabled", Disabled);
        // The id is passed under lowercase "id", so it is matched by that exact name on
        // BrirobexButton.
        builder.AddComponentParameter(7, "id", Id);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.AddContent(9, ChildContent);
        }));
        builder.CloseComponent();
    }
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public bool Loading { get; set; }
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public bool Disabled { get; set; }
    [Parameter]
    public string Id { get; set; }
}
