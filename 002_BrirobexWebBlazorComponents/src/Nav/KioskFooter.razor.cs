/*
 * Lays out a footer row inside a MudContainer with three slots, left, center and right, each
 * filled from an optional RenderFragment parameter. CenterGrow decides which slots stretch: either
 * the two sides share the leftover width, or the center takes it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Nav;

public class KioskFooter : ComponentBase
{
    private const string CssScope = "b-7ryd4wlfcd";

    [Parameter] public RenderFragment LeftItem { get; set; }
    [Parameter] public RenderFragment RightItem { get; set; }
    [Parameter] public RenderFragment CenterItem { get; set; }
    [Parameter] public bool CenterGrow { get; set; }
    
    /// <summary>
    /// With CenterGrow false the sides get flex-grow-1 and the center flex-grow-0, so the center
    /// shrinks to its content between two equal sides; with true the roles swap and the sides
    /// shrink to their content.
    /// </summary>
    private string SideClass => CenterGrow ? "flex-grow-0" : "flex-grow-1";
    private string CenterClass => CenterGrow ? "flex-grow-1" : "flex-grow-0";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kiosk-footer py-3 px-16");
        builder.AddAttribute(2, CssScope);
        builder.OpenComponent<MudContainer>(3);
        builder.AddComponentParameter(4, "Class", "container");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", SideClass);
            content.AddAttribute(8, CssScope);
            // A null fragment adds nothing, but the empty div is still rendered so the other slots
            // keep their positions.
            content.AddContent(9, LeftItem);
            content.CloseElement();
            content.AddMarkupContent(10, "\r\n        ");

            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", CenterClass);
            content.AddAttribute(13, CssScope);
            content.AddContent(14, CenterItem);
            content.CloseElement();
            content.AddMarkupContent(15, "\r\n        ");

            content.OpenElement(16, "div");
            // Also right-aligns the right slot's content within its column.
            content.AddAttribute(17, "class", SideClass + " d-flex justify-end");
            content.AddAttribute(18, CssScope);
            content.AddContent(19, RightItem);
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
