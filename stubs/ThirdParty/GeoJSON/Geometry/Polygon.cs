// Stands in for the NuGet package GeoJSON.Net (not served here): the Polygon geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// An area: the outer ring first, then any holes, each a closed line.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class Polygon : IGeometryObject
{
    public Polygon(IEnumerable<LineString> coordinates)
    {
        Coordinates = coordinates.ToList().AsReadOnly();
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;

    public ReadOnlyCollection<LineString> Coordinates { get; }

    public override bool Equals(object obj)
    {
        return obj is Polygon other && Coordinates.SequenceEqual(other.Coordinates);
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
