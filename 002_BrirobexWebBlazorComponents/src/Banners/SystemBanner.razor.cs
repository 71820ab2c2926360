/*
 * Shows a title and body inside a dense, square MudBlazor info alert with a close icon. Clicking
 * the close icon clears the private visibility flag. From then on BuildRenderTree returns before
 * emitting anything, so the banner stays hidden for the life of this instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Banners;

public class SystemBanner : ComponentBase
{
    /// <summary>
    /// Only the close-icon callback changes this flag, and only from true to false.
    /// </summary>
    private bool _isVisible = true;

    [Parameter] public string Title { get; set; }
    [Parameter] public string Body { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!_isVisible) return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "banner");
        builder.OpenComponent<MudAlert>(2);
        builder.AddComponentParameter(3, "Severity", Severity.Info);
        builder.AddComponentParameter(4, "ShowCloseIcon", true);
        builder.AddComponentParameter(5, "Square", true);
        builder.AddComponentParameter(6, "Dense", true);
        // Created through EventCallback.Factory with this component as the receiver, so Blazor
        // re-renders it after the flag changes and the early return takes effect.
        builder.AddComponentParameter(7, "CloseIconClicked", EventCallback.Factory.Create<MudAlert>(this, () => { _isVisible = false; }));
        // The title is rendered with h6 typography and the body beneath it with button typography
        // and the body-text class.
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(9);
            content.AddComponentParameter(10, "Typo", Typo.h6);
            content.AddComponentParameter(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, Title)));
            content.CloseComponent();

            content.OpenComponent<MudText>(13);
            content.AddComponentParameter(14, "Typo", Typo.button);
            content.AddComponentParameter(15, "class", "body-text");
            content.AddComponentParameter(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Body)));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
