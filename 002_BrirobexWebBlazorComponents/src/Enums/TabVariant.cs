/*
 * Gives four tab variants two CSS classes each, one for the variant and one for the colour;
 * JustifyContent and Secondary carry no CssClass.
 */
using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Enums;

public enum TabVariant
{
    [CssClass("tab-variant-filled", "tab-color-primary")]
    FilledPrimary,

    [CssClass("tab-variant-filled", "tab-color-gray")]
    FilledGray,

    [CssClass("tab-variant-channel", "tab-color-gray")]
    ChannelGray,

    [CssClass("tab-variant-channel", "tab-color-cream")]
    ChannelCream,

    JustifyContent,
    Secondary
}
