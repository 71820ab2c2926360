/*
 * Chooses ordered (0) or unordered (1) lists; the values are set explicitly.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ListType
{
    Ordered = 0,
    Unordered = 1
}
