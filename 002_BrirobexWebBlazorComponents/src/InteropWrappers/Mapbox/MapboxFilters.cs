using GeoJSON.Net;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;

/// <summary>
/// Filter creator for mapbox.
/// </summary>
internal static class MapboxFilters
{
    /// <summary>
    /// Matches the "id" property against the whole collection as one label list. An empty
    /// collection is swapped for an empty string, and every other id falls through to false.
    /// </summary>
    public static List<Object> FeatureIds(IReadOnlyCollection<string> featureIds) => MapboxExpressions.Match(
        MapboxExpressions.GetProperty("id"),
        false,
        (featureIds.Count == 0 ? String.Empty : featureIds, true));

    /// <summary>
    /// Returns a feature filter for checking whether the geometry type of a feature is
    /// the provided geometry type.
    /// </summary>
    public static List<Object> GeometryType(GeoJSONObjectType type) => MapboxExpressions.IsGeometryType(type);
}
