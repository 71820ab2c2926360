/*
 * Immutable record carrying the id of the marker that was clicked.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    public sealed record MapMarkerClickedEventArgs(string MarkerId);
}
