/*
 * Chip sizes, each field tagged with its op-chip CSS class through CssClassAttribute.
 */
using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Chips;

public enum OpChipSize
{
    [CssClass("op-chip-xs")]
    Xs,
    
    [CssClass("op-chip-sm")]
    Sm,
    
    [CssClass("op-chip-md")]
    Md,
    
    [CssClass("op-chip-lg")]
    Lg,
    
    [CssClass("op-chip-xl")]
    Xl,
}
