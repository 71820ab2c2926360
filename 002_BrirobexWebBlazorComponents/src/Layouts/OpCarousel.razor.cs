/*
 * Wraps MudCarousel with auto-cycling and arrows turned off, so only the bullets change the slide.
 * Each bullet is drawn by a static template that adds a "selected" class to the active one. The
 * selected index is two-way bound: MudCarousel's changes go through SetSelectedIndex, which stores
 * the index locally and then raises SelectedIndexChanged to the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Layouts;

public class OpCarousel : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public int SelectedIndex { get; set; }

    [Parameter]
    public EventCallback<int> SelectedIndexChanged { get; set; }

    private async Task SetSelectedIndex(int index)
    {
        // Storing the index before raising the event means the next render passes the new index
        // back to MudCarousel, even if the parent does not bind SelectedIndex.
        SelectedIndex = index;
        await SelectedIndexChanged.InvokeAsync(index);
    }

    /// <summary>
    /// Static because it reads no instance state. The bool MudCarousel passes in only switches the
    /// inner div's "selected" class.
    /// </summary>
    private static readonly RenderFragment<bool> BulletTemplate = selected => bulletBuilder =>
    {
        bulletBuilder.OpenElement(0, "div");
        bulletBuilder.AddAttribute(1, "class", "mud-button-root mud-icon-button mud-ripple mud-ripple-icon");
        bulletBuilder.OpenElement(2, "div");
        bulletBuilder.AddAttribute(3, "class", "bullet " + (selected ? "selected" : ""));
        bulletBuilder.CloseElement();
        bulletBuilder.CloseElement();
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<MudCarousel<object>>(1);
        builder.AddComponentParameter(2, "AutoCycle", false);
        builder.AddComponentParameter(3, "ShowArrows", false);
        builder.AddComponentParameter(4, "SelectedIndex", SelectedIndex);
        builder.AddComponentParameter(5, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, SetSelectedIndex));
        builder.AddAttribute(6, "BulletTemplate", BulletTemplate);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(8, ChildContent)));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
