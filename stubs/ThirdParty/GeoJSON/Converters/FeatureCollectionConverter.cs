// Stands in for the NuGet package GeoJSON.Net (not served here): JSON of a feature collection.
using System;
using System.Linq;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters;

/// <summary>
/// Writes a collection as {"type":"FeatureCollection","features":[...]} and reads it back.
/// </summary>
public class FeatureCollectionConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(FeatureCollection).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var collection = (FeatureCollection)value;
        new JObject(
            new JProperty("type", "FeatureCollection"),
            new JProperty("features", new JArray(collection.Features.Select(f => FeatureConverter.ToToken(f, serializer)))))
            .WriteTo(writer);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        if (token.Type == JTokenType.Null)
        {
            return null;
        }

        var features = token["features"]?.Select(FeatureConverter.FromToken).ToList();
        return features == null ? new FeatureCollection() : new FeatureCollection(features);
    }
}
