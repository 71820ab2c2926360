/*
 * Marker anchor positions: the centre or one of four sides.
 */
namespace Brirobex.WebBlazor.Components.Maps;

public enum MarkerAnchor
{
    Center,
    Top,
    Bottom,
    Left,
    Right,
}
