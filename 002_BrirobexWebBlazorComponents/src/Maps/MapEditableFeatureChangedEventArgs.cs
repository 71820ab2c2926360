/*
 * Immutable record carrying the GeoJSON feature reported by an editable-feature change.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using GeoJSON.Net.Feature;

    public sealed record MapEditableFeatureChangedEventArgs(Feature Feature);
}
