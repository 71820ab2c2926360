// Stands in for the NuGet package GeoJSON.Net (not served here): a coordinate pair.
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry;

/// <summary>
/// A position in degrees; written in JSON as [longitude, latitude].
/// </summary>
[JsonConverter(typeof(PositionConverter))]
public interface IPosition
{
    double Latitude { get; }

    double Longitude { get; }
}
