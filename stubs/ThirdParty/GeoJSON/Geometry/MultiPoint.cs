// Stands in for the NuGet package GeoJSON.Net (not served here): the MultiPoint geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// Several points; equal to another multi-point with the same points in the same order.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class MultiPoint : IGeometryObject
{
    public MultiPoint(IEnumerable<Point> coordinates)
    {
        Coordinates = coordinates.ToList().AsReadOnly();
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.MultiPoint;

    public ReadOnlyCollection<Point> Coordinates { get; }

    public override bool Equals(object obj)
    {
        return obj is MultiPoint other && Coordinates.SequenceEqual(other.Coordinates);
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
