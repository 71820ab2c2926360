/*
 * Whether an emergency point is a single point or a multipoint.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;


public enum EmergencyPointType
{
    Point,
    Multipoint
}
