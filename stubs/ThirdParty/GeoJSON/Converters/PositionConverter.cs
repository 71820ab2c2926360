// Stands in for the NuGet package GeoJSON.Net (not served here): JSON of a position.
using System;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters;

/// <summary>
/// Writes a position as [longitude, latitude] and reads it back; a third number (altitude) is
/// ignored.
/// </summary>
public class PositionConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(IPosition).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        ToToken((IPosition)value).WriteTo(writer);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        return token.Type == JTokenType.Null ? null : FromToken(token);
    }

    internal static JToken ToToken(IPosition position)
    {
        return new JArray(position.Longitude, position.Latitude);
    }

    internal static Geometry.Position FromToken(JToken token)
    {
        var numbers = token.Values<double>().ToList();
        if (numbers.Count < 2)
        {
            throw new JsonSerializationException("A GeoJSON position needs at least two numbers: " + token.ToString(Formatting.None));
        }

        return new Geometry.Position(numbers[1], numbers[0]);
    }
}
