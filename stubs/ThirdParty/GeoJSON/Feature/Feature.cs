// Stands in for the NuGet package GeoJSON.Net (not served here): a GeoJSON feature.
using System.Collections.Generic;
using GeoJSON.Net.Converters;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;

namespace GeoJSON.Net.Feature;

/// <summary>
/// A geometry with a dictionary of properties (never null) and an optional id; written in JSON as
/// {"type":"Feature","id":...,"geometry":...,"properties":{...}}.
/// </summary>
[JsonConverter(typeof(FeatureConverter))]
public class Feature : Feature<IGeometryObject, IDictionary<string, object>>
{
    public Feature(IGeometryObject geometry, IDictionary<string, object> properties = null, string id = null)
        : base(geometry, properties ?? new Dictionary<string, object>(), id)
    {
    }
}
