/*
 * Layouts a radio group can use: vertical, horizontal, and their flex or grid variants.
 */
namespace Brirobex.WebShared.Enums;

public enum RadioGroupLayout
{
    Vertical,
    VerticalFlex,
    Horizontal,
    HorizontalFlex,
    HorizontalGrid
}
