/*
 * Tab sizes; Sm and Md map to CSS classes through CssClass, while Large has none.
 */
using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Layouts;

public enum TabSize
{
    [CssClass("tab-size-sm")]
    Sm,
    [CssClass("tab-size-md")]
    Md,
    Large
}
