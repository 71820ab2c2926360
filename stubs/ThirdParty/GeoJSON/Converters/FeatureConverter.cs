// Stands in for the NuGet package GeoJSON.Net (not served here): JSON of a feature.
using System;
using System.Collections.Generic;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters;

/// <summary>
/// Writes a feature as {"type":"Feature","id":...,"geometry":...,"properties":{...}} and reads it
/// back; a property value that is a plain JSON value comes back as that value, others as JSON.
/// </summary>
public class FeatureConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(Feature.Feature).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        ToToken((Feature.Feature)value, serializer).WriteTo(writer);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        return FromToken(JToken.Load(reader));
    }

    internal static JToken ToToken(Feature.Feature feature, JsonSerializer serializer)
    {
        if (feature == null)
        {
            return JValue.CreateNull();
        }

        var properties = new JObject();
        foreach (var property in feature.Properties)
        {
            properties[property.Key] = property.Value == null ? JValue.CreateNull() : JToken.FromObject(property.Value, serializer);
        }

        var result = new JObject(new JProperty("type", "Feature"));
        if (feature.Id != null)
        {
            result["id"] = feature.Id;
        }

        result["geometry"] = GeometryConverter.ToToken(feature.Geometry);
        result["properties"] = properties;
        return result;
    }

    internal static Feature.Feature FromToken(JToken token)
    {
        if (token == null || token.Type == JTokenType.Null)
        {
            return null;
        }

        var properties = new Dictionary<string, object>();
        if (token["properties"] is JObject jsonProperties)
        {
            foreach (var property in jsonProperties.Properties())
            {
                properties[property.Name] = property.Value is JValue plain ? plain.Value : property.Value;
            }
        }

        var id = token["id"];
        return new Feature.Feature(
            GeometryConverter.FromToken(token["geometry"]),
            properties,
            id == null || id.Type == JTokenType.Null ? null : id.ToString());
    }
}
