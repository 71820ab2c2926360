/*
 * Holds the color, border, shadow, size and corner settings of a square feature icon, deriving its
 * size class and optional inline border style.
 */
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Icons;

public partial class SquareFeatureIcon
{
    [Parameter] public string? Icon { get; set; }
    [Parameter] public string? Style { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter] public WebColor Color { get; set; }
    [Parameter] public WebColor BackgroundColor { get; set; } = WebColor.brirobex_primary_800;
    [Parameter] public bool HasBorder { get; set; }
    [Parameter] public WebColor BorderColor { get; set; } = WebColor.brirobex_primary_800;
    [Parameter] public bool HasShadow { get; set; }
    [Parameter] public FeatureIconSize Size { get; set; } = FeatureIconSize.Xl;
    [Parameter] public int CornerRadius { get; set; } = 12;

    private string SizeClass => Size.CssClass();
    /// <summary>
    /// Empty unless HasBorder; otherwise a 2px solid border whose color is the CSS variable
    /// ColorMap returns for BorderColor, which defaults to brirobex_primary_800.
    /// </summary>
    private string BorderStyle => HasBorder ? $"border: solid 2px var({ColorMap.GetWebColor(BorderColor)});" : "";
}
