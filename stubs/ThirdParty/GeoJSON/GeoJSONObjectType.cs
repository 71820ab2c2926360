// Stands in for the NuGet package GeoJSON.Net (not served here): the GeoJSON object type names.
namespace GeoJSON.Net;

/// <summary>
/// The GeoJSON geometry types this stand-in reads and writes; the name is the JSON "type" value.
/// </summary>
public enum GeoJSONObjectType
{
    Point,
    MultiPoint,
    LineString,
    Polygon,
    MultiPolygon,
    GeometryCollection
}
