// Stands in for the NuGet package GeoJSON.Net (not served here): any GeoJSON geometry.
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// A geometry; read from JSON by its "type" into the matching class.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public interface IGeometryObject
{
    GeoJSONObjectType Type { get; }
}
