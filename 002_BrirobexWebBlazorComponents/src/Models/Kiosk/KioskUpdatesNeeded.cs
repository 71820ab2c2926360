/*
 * Holds three independent flags: whether kiosk code needs updating, whether kiosk content needs
 * updating, and whether the kiosk is not authorized.
 */
namespace Brirobex.WebBlazor.Components.Models.Kiosk;

public class KioskUpdatesNeeded
{
    public bool CodeUpdateNeeded { get; set; }
    public bool ContentUpdateNeeded { get; set; }
    public bool KioskNotAuthorized { get; set; }
}
