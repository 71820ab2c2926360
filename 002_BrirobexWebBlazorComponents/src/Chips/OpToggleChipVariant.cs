/*
 * Tags each toggle chip variant with a CSS class name through the CssClass attribute.
 */
using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Chips;

public enum OpToggleChipVariant
{
    [CssClass("op-toggle-chip-primary")]
    Primary,

    [CssClass("op-toggle-chip-primary-border")]
    PrimaryBorder,

    [CssClass("op-toggle-chip-secondary")]
    Secondary
}
