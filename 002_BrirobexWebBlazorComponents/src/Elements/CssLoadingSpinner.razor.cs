/*
 * Draws a ring spinner: a wrapper div sized from Size that holds four ring divs. All the rings
 * share one inline style in which only the top border edge takes Color and the other three edges
 * are transparent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Elements;

public class CssLoadingSpinner : ComponentBase
{
    private const int RingCount = 4;

    [Parameter]
    public string Color { get; set; } = "var(--web-mist)";

    [Parameter]
    public FontSize Size { get; set; } = FontSize.Bigger;
    
    /// <summary>
    /// Despite its name this holds inline style text, not a class: the ring width, height and
    /// border thickness for each size. Any unlisted value falls back to the Bigger dimensions, 60px
    /// with a 7px border.
    /// </summary>
    private string SpinnerSizeClass => Size switch
    {
        FontSize.Tiny => "width: 12px; height: 12px; border: 2px solid;",
        FontSize.Smaller => "width: 14px; height: 14px; border: 2px solid;",
        FontSize.Base => "width: 16px; height: 16px; border: 3px solid;",
        FontSize.Small => "width: 18px; height: 18px; border: 3px solid;",
        FontSize.Regular => "width: 20px; height: 20px; border: 3px solid;",
        FontSize.Medium => "width: 24px; height: 24px; border: 3px solid;",
        FontSize.Large => "width: 30px; height: 30px; border: 4px solid;",
        FontSize.Larger => "width: 36px; height: 36px; border: 5px solid;",
        FontSize.Big => "width: 48px; height: 48px; border: 6px solid;",
        FontSize.Bigger => "width: 60px; height: 60px; border: 7px solid;",
        FontSize.Huge => "width: 72px; height: 72px; border: 8px solid;",
        _ => "width: 60px; height: 60px; border: 7px solid;",
    };

    /// <summary>
    /// Uses the same pixel sizes as SpinnerSizeClass but without the border, so the wrapper and the
    /// rings cover the same box.
    /// </summary>
    private string WrapperSizeClass => Size switch
    {
        FontSize.Tiny => "width: 12px; height: 12px;",
        FontSize.Smaller => "width: 14px; height: 14px;",
        FontSize.Base => "width: 16px; height: 16px;",
        FontSize.Small => "width: 18px; height: 18px;",
        FontSize.Regular => "width: 20px; height: 20px;",
        FontSize.Medium => "width: 24px; height: 24px;",
        FontSize.Large => "width: 30px; height: 30px;",
        FontSize.Larger => "width: 36px; height: 36px;",
        FontSize.Big => "width: 48px; height: 48px;",
        FontSize.Bigger => "width: 60px; height: 60px;",
        FontSize.Huge => "width: 72px; height: 72px;",
        _ => "width: 60px; height: 60px;",
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lds-ring");
        builder.AddAttribute(2, "style", WrapperSizeClass);
        builder.AddAttribute(3, "b-ltfimysbnc");

        // Built once outside the loop because every ring uses it. Example: Size Medium with the
        // default Color gives "width: 24px; height: 24px; border: 3px solid;border-color:
        // var(--web-mist) transparent transparent transparent;".
        var ringStyle = SpinnerSizeClass + "border-color: " + Color + " transparent transparent transparent;";
        for (var ring = 0; ring < RingCount; ring++)
        {
            // The same sequence numbers repeat on every iteration, so between renders the renderer
            // matches the rings by position.
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", ringStyle);
            builder.AddAttribute(6, "b-ltfimysbnc");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
