/*
 * Immutable record with the click position and a read-only list of feature ids.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using System.Collections.Generic;
    using GeoJSON.Net.Geometry;

    public sealed record MapClickedEventArgs(IPosition Position, IReadOnlyList<string> FeatureIds);
}
