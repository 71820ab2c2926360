/*
 * Computes the CSS classes for a featured icon wrapper from its color, size, shape and border
 * parameters. The same Color value drives both the wrapper class and FontColor, so the two stay in
 * step for each IconColor.
 */
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Icons;

public partial class BrirobexFeaturedIcon
{
    [Parameter] public string? Icon { get; set; }
    [Parameter] public IconColor Color { get; set; }
    [Parameter] public IconSize Size { get; set; }
    [Parameter] public bool HasBorder { get; set; } = true;

    [Parameter] public string? Style { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter] public IconShape Shape { get; set; }
    
    /// <summary>
    /// Neutral and any unlisted IconColor both fall back to the gray class.
    /// </summary>
    private string ColorClass => Color switch
    {
        IconColor.Success => "icon-success",
        IconColor.Primary => "icon-primary",
        IconColor.Warning => "icon-warning",
        IconColor.Destructive => "icon-destructive",
        IconColor.Info => "icon-blue",
        IconColor.Junior => "icon-navy",
        IconColor.Senior => "icon-purple",
        IconColor.Neutral => "icon-gray",
        _ => "icon-gray",
    };

    /// <summary>
    /// Uses the 600 shade for each color except Senior, which takes Purple_700; unlisted values
    /// default to Gray_600.
    /// </summary>
    private FontColor FontColor => Color switch
    {
        IconColor.Success => FontColor.Success_600,
        IconColor.Primary => FontColor.Primary_600,
        IconColor.Warning => FontColor.Warning_600,
        IconColor.Destructive => FontColor.Error_600,
        IconColor.Info => FontColor.Blue_Light_600,
        IconColor.Junior => FontColor.Blue_Dark_600,
        IconColor.Senior => FontColor.Purple_700,
        IconColor.Neutral => FontColor.Gray_600,
        _ => FontColor.Gray_600,
    };

    /// <summary>
    /// Only the Xxs size needs a wrapper adjustment; other sizes rely on the inner BrirobexIcon
    /// sizing.
    /// </summary>
    private string SizeClass => Size == IconSize.Xxs ? "brirobex-featured-icon-xxs" : "";

    /// <summary>
    /// Circle is also the fallback, so an unset or unlisted Shape renders round.
    /// </summary>
    private string ShapeClass => Shape switch
    {
        IconShape.Circle => "featured-icon-circle",
        IconShape.Square => "featured-icon-square",
        _ => "featured-icon-circle",
    };

    /// <summary>
    /// Classes are appended in a fixed order with the caller's Class last, and "has-border" only
    /// while HasBorder is true, which is its default.
    /// </summary>
    private string DerivedClass => new CssBuilder("featured-icon-wrap")
        .AddClass(ColorClass)
        .AddClass(SizeClass)
        .AddClass(ShapeClass)
        .AddClass("has-border", HasBorder)
        .AddClass(Class)
        .Build();
}
