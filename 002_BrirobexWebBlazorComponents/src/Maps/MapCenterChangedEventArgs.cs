/*
 * Immutable record carrying the map's new center position for handlers.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using GeoJSON.Net.Geometry;

    public sealed record MapCenterChangedEventArgs(IPosition Center);
}
