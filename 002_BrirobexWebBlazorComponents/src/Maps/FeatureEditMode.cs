/*
 * Modes a map can be in while features are selected or drawn. Unknown is the default value of the
 * enum.
 */
namespace Brirobex.WebBlazor.Components.Maps;

public enum FeatureEditMode
{
    Unknown,
    SimpleSelect,
    DirectSelect,
    DrawPolygon,
    DrawLine,
}
