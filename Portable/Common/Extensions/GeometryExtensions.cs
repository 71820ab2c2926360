using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Geography;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace BriroBex.Portable.Common.Extensions;

public static class GeometryExtensions
{
    private const double EarthRadiusMetres = 6371000d;

    /// <summary>
    /// Every position of the geometry, those of nested geometries included.
    /// </summary>
    internal static IEnumerable<IPosition> Positions(this IGeometryObject geometry) => geometry switch
    {
        Point point => [point.Coordinates],
        MultiPoint multiPoint => multiPoint.Coordinates.Select(p => p.Coordinates),
        LineString lineString => lineString.Coordinates,
        Polygon polygon => polygon.Coordinates.SelectMany(ring => ring.Coordinates),
        MultiPolygon multiPolygon => multiPolygon.Coordinates.SelectMany(Positions),
        GeometryCollection collection => collection.Geometries.SelectMany(Positions),
        _ => []
    };

    /// <summary>
    /// The single points, lines and polygons the geometry is made of: multi-part geometries and collections
    /// are taken apart, e.g. a collection of a polygon and a two-point multi-point gives three geometries.
    /// </summary>
    public static IEnumerable<IGeometryObject> Flatten(this IGeometryObject geometry) => geometry switch
    {
        MultiPoint multiPoint => multiPoint.Coordinates,
        MultiPolygon multiPolygon => multiPolygon.Coordinates,
        GeometryCollection collection => collection.Geometries.SelectMany(Flatten),
        null => [],
        _ => [geometry]
    };

    /// <summary>
    /// The polygons the geometry is made of: a polygon itself, the parts of a multi-polygon, and the polygons
    /// inside a geometry collection. Points and lines give none.
    /// </summary>
    public static IEnumerable<Polygon> FlattenToPolygons(this IGeometryObject geometry) =>
        geometry.Flatten().OfType<Polygon>();

    /// <summary>
    /// The positions of the polygon's outer ring (its first ring).
    /// </summary>
    public static IEnumerable<IPosition> OuterCoordinates(this Polygon polygon) =>
        polygon.Coordinates.FirstOrDefault()?.Coordinates ?? Enumerable.Empty<IPosition>();

    /// <summary>
    /// The southernmost position of the polygon's outer ring.
    /// </summary>
    public static IPosition GetLowestPosition(this Polygon polygon) =>
        polygon.OuterCoordinates().OrderBy(p => p.Latitude).FirstOrDefault();

    /// <summary>
    /// The geometry as a feature without properties, or null when there is no geometry.
    /// </summary>
    public static Feature ToFeatureOrNull(this IGeometryObject geometry) => geometry is null ? null : new Feature(geometry);

    /// <summary>
    /// The area of the geometry's polygons in square metres, holes taken off, measured on a sphere the size of
    /// the earth.
    /// </summary>
    public static double Area(this IGeometryObject geometry) =>
        geometry.FlattenToPolygons().Sum(polygon =>
            Math.Max(0, RingArea(polygon.Coordinates.First()) - polygon.Coordinates.Skip(1).Sum(RingArea)));

    /// <summary>
    /// The length of the geometry's lines in metres.
    /// </summary>
    public static double Length(this IGeometryObject geometry) =>
        geometry.Flatten().OfType<LineString>().Sum(line => line.Coordinates.Zip(line.Coordinates.Skip(1))
            .Sum(pair => GeographyMath.DistanceInMetres(pair.First, pair.Second)));

    private static double RingArea(LineString ring)
    {
        var points = ring.Coordinates;
        double sum = 0;
        for (var i = 0; i < points.Count; i++)
        {
            var current = points[i];
            var next = points[(i + 1) % points.Count];
            sum += (next.Longitude - current.Longitude) * Math.PI / 180
                   * (2 + Math.Sin(current.Latitude * Math.PI / 180) + Math.Sin(next.Latitude * Math.PI / 180));
        }

        return Math.Abs(sum * EarthRadiusMetres * EarthRadiusMetres / 2);
    }
}
