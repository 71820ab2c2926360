// Stands in for the NuGet package GeoJSON.Net (not served here): JSON of the geometries.
using System;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters;

/// <summary>
/// Writes a geometry as {"type":...,"coordinates":...} ({"type":"GeometryCollection","geometries":[...]}
/// for a collection) and reads it back into the class its "type" names.
/// </summary>
public class GeometryConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(IGeometryObject).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        ToToken((IGeometryObject)value).WriteTo(writer);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        var geometry = FromToken(token);
        if (geometry != null && !objectType.IsInstanceOfType(geometry))
        {
            throw new JsonSerializationException($"A GeoJSON {geometry.Type} cannot be read as {objectType.Name}.");
        }

        return geometry;
    }

    internal static JToken ToToken(IGeometryObject geometry)
    {
        if (geometry == null)
        {
            return JValue.CreateNull();
        }

        if (geometry is GeometryCollection collection)
        {
            return new JObject(
                new JProperty("type", geometry.Type.ToString()),
                new JProperty("geometries", new JArray(collection.Geometries.Select(ToToken))));
        }

        return new JObject(
            new JProperty("type", geometry.Type.ToString()),
            new JProperty("coordinates", CoordinatesToToken(geometry)));
    }

    internal static IGeometryObject FromToken(JToken token)
    {
        if (token == null || token.Type == JTokenType.Null)
        {
            return null;
        }

        var typeName = (string)token["type"];
        if (!Enum.TryParse(typeName, out GeoJSONObjectType type))
        {
            throw new JsonSerializationException("Unsupported GeoJSON geometry type: " + typeName);
        }

        if (type == GeoJSONObjectType.GeometryCollection)
        {
            return new GeometryCollection(token["geometries"].Select(FromToken));
        }

        var coordinates = token["coordinates"];
        // Any type name other than those handled above reads as a MultiPolygon in this stub, so a
        // "MultiLineString" becomes a wrong MultiPolygon here, unlike GeoJSON.Net, which reads it
        // as a MultiLineString.
        return type switch
        {
            GeoJSONObjectType.Point => new Point(PositionConverter.FromToken(coordinates)),
            GeoJSONObjectType.MultiPoint => new MultiPoint(coordinates.Select(c => new Point(PositionConverter.FromToken(c)))),
            GeoJSONObjectType.LineString => ReadLineString(coordinates),
            GeoJSONObjectType.Polygon => ReadPolygon(coordinates),
            _ => new MultiPolygon(coordinates.Select(ReadPolygon))
        };
    }

    private static JToken CoordinatesToToken(IGeometryObject geometry)
    {
        // A MultiLineString throws here when written, unlike GeoJSON.Net, which writes its lines
        // as nested coordinate arrays.
        return geometry switch
        {
            Point point => PositionConverter.ToToken(point.Coordinates),
            MultiPoint multiPoint => new JArray(multiPoint.Coordinates.Select(p => PositionConverter.ToToken(p.Coordinates))),
            LineString lineString => LineStringToToken(lineString),
            Polygon polygon => PolygonToToken(polygon),
            MultiPolygon multiPolygon => new JArray(multiPolygon.Coordinates.Select(PolygonToToken)),
            _ => throw new JsonSerializationException("Unsupported GeoJSON geometry: " + geometry.GetType().Name)
        };
    }

    private static JToken LineStringToToken(LineString lineString)
    {
        return new JArray(lineString.Coordinates.Select(PositionConverter.ToToken));
    }

    private static JToken PolygonToToken(Polygon polygon)
    {
        return new JArray(polygon.Coordinates.Select(LineStringToToken));
    }

    private static LineString ReadLineString(JToken coordinates)
    {
        return new LineString(coordinates.Select(PositionConverter.FromToken));
    }

    private static Polygon ReadPolygon(JToken coordinates)
    {
        return new Polygon(coordinates.Select(ReadLineString));
    }
}
