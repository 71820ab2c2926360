/*
 * Five border colour choices; their order fixes their values, from 0 to 4.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum BorderColor
{
    Primary,
    Warning,
    Destructive,
    Info,
    Default
}
