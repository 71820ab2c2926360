/*
 * Always renders an overlay div holding a CssLoadingSpinner, and shows or hides it only through
 * opacity.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Elements;

public class LoadingOverlay : ComponentBase
{
    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public bool FullScreen { get; set; } = true;

    [Parameter]
    public int ZIndex { get; set; } = 2002;

    /// <summary>
    /// A hidden overlay also gets pointer-events: none so it does not block clicks beneath it.
    /// Example: the defaults with IsVisible false give "z-index: 2002; opacity: 0; pointer-events:
    /// none;". FullScreen false adds absolute positioning at full width and height.
    /// </summary>
    private string OverlayStyle => 
        $"z-index: {ZIndex}; " +
        (IsVisible ? "opacity: 1;" : "opacity: 0; pointer-events: none;") + 
        (FullScreen ? "" : " position: absolute; width:  100%; height: 100%;");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "loading-overlay");
        builder.AddAttribute(2, "style", OverlayStyle);
        builder.AddAttribute(3, "b-v8whnwjryi");

        builder.OpenComponent<CssLoadingSpinner>(4);
        builder.AddAttribute(5, nameof(CssLoadingSpinner.Color), "var(--web-emerald-600)");
        builder.CloseComponent();

        builder.CloseElement();
    }
}
