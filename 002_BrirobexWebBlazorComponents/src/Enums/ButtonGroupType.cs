/*
 * Distinguishes a whole group, value 0, from a single button, value 1.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ButtonGroupType
{
    Group,
    Button
}
