// Stands in for the NuGet package GeoJSON.Net (not served here): the MultiPolygon geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// Several polygons.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class MultiPolygon : IGeometryObject
{
    public MultiPolygon(IEnumerable<Polygon> coordinates)
    {
        Coordinates = coordinates.ToList().AsReadOnly();
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;

    public ReadOnlyCollection<Polygon> Coordinates { get; }

    public override bool Equals(object obj)
    {
        return obj is MultiPolygon other && Coordinates.SequenceEqual(other.Coordinates);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var item in Coordinates)
        {
            hash.Add(item);
        }

        return hash.ToHashCode();
    }
}
