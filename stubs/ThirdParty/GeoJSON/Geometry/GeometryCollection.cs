// Stands in for the NuGet package GeoJSON.Net (not served here): the GeometryCollection geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// Geometries of any type, kept in order.
/// </summary>
[JsonConverter(typeof(GeometryConverter))]
public class GeometryCollection : IGeometryObject
{
    public GeometryCollection(IEnumerable<IGeometryObject> geometries)
    {
        Geometries = geometries.ToList().AsReadOnly();
    }

    public GeoJSONObjectType Type => GeoJSONObjectType.GeometryCollection;

    public ReadOnlyCollection<IGeometryObject> Geometries { get; }

    public override bool Equals(object obj)
    {
        return obj is GeometryCollection other && Geometries.SequenceEqual(other.Geometries);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var item in Geometries)
        {
            hash.Add(item);
        }

        return hash.ToHashCode();
    }
}
