using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// Each size maps to a CSS class; the pixel notes assume a 16px root font size.
/// </summary>
public enum FeatureIconSize
{
    // 12px = 0.75rem
    [CssClass("feature-icon-size-xs")]
    Xs,

    // 16px = 1rem
    [CssClass("feature-icon-size-sm")]
    Sm,

    // 32px = 2rem
    [CssClass("feature-icon-size-md")]
    Md,

    // 48px = 3rem
    [CssClass("feature-icon-size-lg")]
    Lg,

    // 96px = 6rem
    [CssClass("feature-icon-size-xl")]
    Xl
}
