/*
 * Picks vertical layout, the default value 0, or horizontal layout.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum Orientation
{
    Vertical,
    Horizontal
}
