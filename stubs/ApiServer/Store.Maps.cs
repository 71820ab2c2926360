// Stand-in back end: what the maps keep beside the properties: each property's locations of interest
// (areas and lines drawn on its mapping tab), and the answers the map editors read from the stored
// boundaries (where an address lies, which boundary holds a point).
using System;
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.FarmContent;

namespace ApiServer;

public partial class Store
{
    public List<LocationOfInterestDto> LocationsOfInterest { get; } = new();

    public IEnumerable<LocationOfInterestDto> PropertyLocationsOfInterest(long propertyId) =>
        LocationsOfInterest.Where(l => l.PropertyId == propertyId);

    /// <summary>The centre of the boundary of a stored property at this address, or null when none is known.</summary>
    public LocationDto LocationOfAddress(string address)
    {
        var match = Properties.FirstOrDefault(p => !p.IsDeleted && !string.IsNullOrWhiteSpace(p.Boundary)
            && string.Equals(p.Address?.Trim(), address?.Trim(), StringComparison.OrdinalIgnoreCase));
        return match == null ? null : BoundaryCentre(match.Boundary);
    }

    /// <summary>The stored boundary polygons that hold the point, as one feature each.</summary>
    public List<Feature> BoundariesAt(double latitude, double longitude) =>
        Properties.Where(p => !p.IsDeleted && !string.IsNullOrWhiteSpace(p.Boundary))
            .SelectMany(p => JsonConvert.DeserializeObject<FeatureCollection>(p.Boundary)?.Features ?? new List<Feature>())
            .SelectMany(f => Polygons(f.Geometry))
            .Where(polygon => Contains(polygon, latitude, longitude))
            .Select(polygon => new Feature(polygon))
            .ToList();

    /// <summary>
    /// True when the geometry has at least one shape and each shape is whole: a polygon's rings are closed with
    /// at least four positions, a line has at least two.
    /// </summary>
    public static bool IsValidShape(IGeometryObject geometry)
    {
        var shapes = Shapes(geometry).ToList();
        return shapes.Count > 0 && shapes.All(shape => shape switch
        {
            Polygon polygon => polygon.Coordinates.Count > 0 && polygon.Coordinates.All(ring => ring.Coordinates.Count >= 4
                && ring.Coordinates[0].Latitude == ring.Coordinates[^1].Latitude
                && ring.Coordinates[0].Longitude == ring.Coordinates[^1].Longitude),
            LineString line => line.Coordinates.Count >= 2,
            _ => false
        });
    }

    private static IEnumerable<IGeometryObject> Shapes(IGeometryObject geometry) => geometry switch
    {
        null => Enumerable.Empty<IGeometryObject>(),
        GeometryCollection collection => collection.Geometries.SelectMany(Shapes),
        MultiPolygon multiPolygon => multiPolygon.Coordinates,
        _ => new[] { geometry }
    };

    private static IEnumerable<Polygon> Polygons(IGeometryObject geometry) => Shapes(geometry).OfType<Polygon>();

    /// <summary>Inside the outer ring and outside every hole (ray casting).</summary>
    private static bool Contains(Polygon polygon, double latitude, double longitude) =>
        polygon.Coordinates.Count > 0 && InRing(polygon.Coordinates[0], latitude, longitude)
        && !polygon.Coordinates.Skip(1).Any(hole => InRing(hole, latitude, longitude));

    private static bool InRing(LineString ring, double latitude, double longitude)
    {
        var points = ring.Coordinates;
        var inside = false;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
        {
            var (yi, xi, yj, xj) = (points[i].Latitude, points[i].Longitude, points[j].Latitude, points[j].Longitude);
            if ((yi > latitude) != (yj > latitude) && longitude < (xj - xi) * (latitude - yi) / (yj - yi) + xi)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
