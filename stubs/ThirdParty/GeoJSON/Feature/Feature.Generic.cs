// Stands in for the NuGet package GeoJSON.Net (not served here): a GeoJSON feature with typed parts.
using GeoJSON.Net.Geometry;

namespace GeoJSON.Net.Feature;

/// <summary>
/// A geometry with its properties and id.
/// </summary>
public class Feature<TGeometry, TProperties> where TGeometry : IGeometryObject
{
    public Feature(TGeometry geometry, TProperties properties, string id)
    {
        Geometry = geometry;
        Properties = properties;
        Id = id;
    }

    public TGeometry Geometry { get; }

    public TProperties Properties { get; }

    public string Id { get; }
}
