/*
 * Draws a coloured circle with a MudIcon centred inside it. All the inline CSS comes from computed
 * properties built from the parameters, and the Outlined flag switches the icon size, the border
 * and the padding together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Shared;

public class IconCircle : ComponentBase
{
    [Parameter] public string? Icon { get; set; }
    [Parameter] public int Size { get; set; } = 200;
    [Parameter] public string CircleColor { get; set; } = "var(--web-cloud)";
    [Parameter] public string IconColor { get; set; } = "white";
    [Parameter] public bool Outlined { get; set; }
    [Parameter] public int BorderWidth { get; set; } = 2;
    [Parameter] public int IconWeight { get; set; } = 400;

    /// <summary>
    /// Outlined icons fill the full Size, and filled ones get half of it. For example, the default
    /// Size of 200 gives a 100px font-size when not outlined.
    /// </summary>
    private int FontSize => Outlined ? Size : Size / 2;
    private string IconPadding => Outlined ? "padding: 3px;" : string.Empty;

    /// <summary>
    /// The border uses the icon colour so an outlined circle matches its icon. When Outlined is
    /// false, no border properties are emitted.
    /// </summary>
    private string BorderStyle =>
        Outlined ? $"border-color: {IconColor}; border-width: {BorderWidth}px;" : string.Empty;

    private string IconStyle => $"font-size: {FontSize}px; color: {IconColor}; font-weight: {IconWeight}";

    /// <summary>
    /// Uses min-width and min-height, so the circle is at least Size pixels across. With the
    /// defaults the style reads min-width: 200px; min-height: 200px; background: var(--web-cloud);
    /// followed by empty border and padding parts.
    /// </summary>
    private string CircleStyle =>
        $"min-width: {Size}px; min-height: {Size}px; background: {CircleColor}; {BorderStyle} {IconPadding}";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "circle");
        builder.AddAttribute(2, "style", CircleStyle);
        builder.OpenComponent<MudIcon>(4);
        builder.AddAttribute(5, "Icon", Icon);
        builder.AddAttribute(6, "Style", IconStyle);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
