/*
 * Chooses a filled kiosk button, the default 0, or an outlined one.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum KioskButtonVariant
{
    Filled,
    Outlined
}
