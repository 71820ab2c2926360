/*
 * Immutable record carrying a dragged marker's id and its reported position.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using GeoJSON.Net.Geometry;

    public sealed record MapMarkerDraggedEventArgs(string MarkerId, IPosition Position);
}
