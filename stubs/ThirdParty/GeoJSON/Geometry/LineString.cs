// Stands in for the NuGet package GeoJSON.Net (not served here): the LineString geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// A line through positions in order; also the ring of a polygon.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class LineString : IGeometryObject
{
    public LineString(IEnumerable<IPosition> coordinates)
    {
        Coordinates = coordinates.ToList().AsReadOnly();
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.LineString;

    public ReadOnlyCollection<IPosition> Coordinates { get; }

    public override bool Equals(object obj)
    {
        return obj is LineString other && Coordinates.SequenceEqual(other.Coordinates);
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
