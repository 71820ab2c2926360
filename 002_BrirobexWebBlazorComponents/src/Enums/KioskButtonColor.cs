/*
 * Chooses a kiosk button's colour: Primary, the default 0, or Secondary.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum KioskButtonColor
{
    Primary,
    Secondary
}
