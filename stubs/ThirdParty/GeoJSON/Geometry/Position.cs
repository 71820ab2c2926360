// Stands in for the NuGet package GeoJSON.Net (not served here): a coordinate pair.
using System;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// A position in degrees; two positions with the same latitude and longitude are equal.
/// </summary>
[JsonConverter(typeof(PositionConverter))]
public class Position : IPosition
{
    public Position(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }

    public override bool Equals(object obj)
    {
        return obj is IPosition other && Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Latitude, Longitude);
    }
}
