// Stands in for the NuGet package GeoJSON.Net (not served here): the Point geometry.
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// One position; equal to another point at the same position.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class Point : IGeometryObject
{
    public Point(IPosition coordinates)
    {
        Coordinates = coordinates;
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.Point;

    public IPosition Coordinates { get; }

    public override bool Equals(object obj)
    {
        return obj is Point other && Equals(Coordinates, other.Coordinates);
    }

    public override int GetHashCode()
    {
        return Coordinates?.GetHashCode() ?? 0;
    }
}
