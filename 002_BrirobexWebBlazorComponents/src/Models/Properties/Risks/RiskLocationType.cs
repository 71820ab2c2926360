/*
 * Kinds of risk location: polygon, multipoint, and the separate NoLocation and None values.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties.Risks;

public enum RiskLocationType
{
    NoLocation,
    Polygon,
    Multipoint,
    None,
}
