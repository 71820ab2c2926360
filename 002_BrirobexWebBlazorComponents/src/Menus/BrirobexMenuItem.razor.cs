/*
 * Thin wrapper that forwards its parameters one-to-one to CommandMenuItem and renders its
 * ChildContent as that item's content. Its main difference is AutoClose defaulting to true, so a
 * click closes the parent dropdown unless the caller opts out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brirobex.WebBlazor.Components.Menus;

public class BrirobexMenuItem : ComponentBase
{
    [Parameter] public string Id { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string Icon { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Destructive { get; set; }
    /// <summary>
    /// CommandMenuItem itself defaults AutoClose to false, so this default is what makes menu items
    /// built through this wrapper close on click.
    /// </summary>
    [Parameter] public bool AutoClose { get; set; } = true;
    [Parameter] public string Href { get; set; }
    [Parameter] public string Target { get; set; }
    [Parameter] public string TextClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CommandMenuItem>(0);
        builder.AddComponentParameter(1, "Id", Id);
        // Rewrapping the caller's callback with this component as receiver makes this component
        // re-render after the handler runs.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddComponentParameter(3, "Icon", Icon);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        builder.AddComponentParameter(5, "Destructive", Destructive);
        builder.AddComponentParameter(6, "AutoClose", AutoClose);
        builder.AddComponentParameter(7, "Href", Href);
        builder.AddComponentParameter(8, "Target", Target);
        builder.AddComponentParameter(9, "TextClass", TextClass);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, ChildContent)));
        builder.CloseComponent();
    }
}
