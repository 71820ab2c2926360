/*
 * Resolves the color, size and background classes for a feature icon; Size defaults to Lg and
 * background circles stay on unless disabled.
 */
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Icons;

public partial class FeatureIcon
{
    [Parameter] public string? Icon { get; set; }
    [Parameter] public IconColor Color { get; set; }
    [Parameter] public FeatureIconSize Size { get; set; } = FeatureIconSize.Lg;
    [Parameter] public bool BackgroundCircles { get; set; } = true;
    [Parameter] public string? Style { get; set; }
    [Parameter] public string? Class { get; set; }

    /// <summary>
    /// Unlike the featured icon, any color not listed here, including Junior, Senior and Neutral,
    /// falls back to the primary class.
    /// </summary>
    private string ColorClass => Color switch
    {
        IconColor.Primary => "icon-primary",
        IconColor.Success => "icon-success",
        IconColor.Warning => "icon-warning",
        IconColor.Destructive => "icon-destructive",
        IconColor.Info => "icon-info",
        IconColor.Gray => "icon-gray",
        _ => "icon-primary",
    };
    private string SizeClass => Size.CssClass();
    /// <summary>
    /// Adds "no-circles" only when BackgroundCircles is false.
    /// </summary>
    private string BackgroundClass => BackgroundCircles ? "" : "no-circles";
}
