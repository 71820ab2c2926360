// Stands in for the NuGet package GeoJSON.Net (not served here): a GeoJSON feature collection.
using System.Collections.Generic;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Feature;

/// <summary>
/// Features in order; written in JSON as {"type":"FeatureCollection","features":[...]}.
/// </summary>
[JsonConverter(typeof(FeatureCollectionConverter))]
public class FeatureCollection
{
    public FeatureCollection()
        : this(new List<Feature>())
    {
    }

    public FeatureCollection(List<Feature> features)
    {
        Features = features;
    }

    public List<Feature> Features { get; }
}
