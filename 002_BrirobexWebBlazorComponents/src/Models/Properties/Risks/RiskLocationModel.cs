/*
 * Wraps the map objects of one risk location and records whether they form a polygon, a set of
 * points or nothing. A GeoJSON geometry is split into MapObjectModel entries on construction, and
 * the Geometry property rebuilds one from them; Copy and ToFeature both go through it. Being a
 * readonly struct only fixes the list reference, so copies of the struct share one Locations list
 * and AddPoint or RemoveLocationsWithId changes are seen through every copy. A
 * default(RiskLocationModel) skips the constructors and leaves Locations null.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Models.Maps;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Models.Properties.Risks;

public readonly struct RiskLocationModel
{
    public RiskLocationType Type { get; }
    internal List<MapObjectModel> Locations { get; }

    public RiskLocationModel()
    {
        Locations = new List<MapObjectModel>();
        Type = RiskLocationType.NoLocation;
    }

    /// <summary>
    /// A single Point is also typed Multipoint. A GeometryCollection keeps only its Point members,
    /// so a collection holding just a polygon yields an empty Multipoint location. Any other
    /// geometry, null included, gives NoLocation.
    /// </summary>
    internal RiskLocationModel(IGeometryObject geometry)
    {
        Locations = new List<MapObjectModel>();
        switch (geometry)
        {
            case Polygon property:
                Locations.Add(new MapObjectModel(property));
                Type = RiskLocationType.Polygon;
                break;
            case Point point:
                Locations.Add(new MapObjectModel(point));
                Type = RiskLocationType.Multipoint;
                break;
            case GeometryCollection collection:
                var multipoints = collection.Geometries.OfType<Point>();
                Locations = multipoints.Select(p => new MapObjectModel(p)).ToList();
                Type = RiskLocationType.Multipoint;
                break;
            default:
                Type = RiskLocationType.NoLocation;
                break;
        }
    }

    internal RiskLocationModel(double latitude, double longitude)
    {
        Locations = new List<MapObjectModel>();
        var point = new Point(new Position(latitude, longitude));
        Locations.Add(new MapObjectModel(point));
        Type = RiskLocationType.Multipoint;
    }

    /// <summary>
    /// Multipoint regroups all locations into a GeometryCollection, even when there are none;
    /// Polygon and NoLocation give the first location's geometry, or null when there is none.
    /// </summary>
    private IGeometryObject? Geometry => Type switch
    {
        RiskLocationType.Multipoint => new GeometryCollection(Locations.Select(l => l.Geometry)),
        _ => FirstOrNull?.Geometry
    };

    internal MapObjectModel? FirstOrNull => Locations.Any() ? First : null;

    internal MapObjectModel First => Locations.First();

    /// <summary>
    /// With more than one location it returns the plain mean of the latitudes and of the
    /// longitudes, e.g. (10, 20) and (12, 24) give (11, 22).
    /// </summary>
    public IPosition? CenterPosition()
    {
        if (!Locations.Any())
        {
            return null;
        }

        if (Locations.Count == 1)
        {
            return First.Position;
        }

        var centerLatitude = Locations.Average(l => l.Position.Latitude);
        var centerLongitude = Locations.Average(l => l.Position.Longitude);
        return new Position(centerLatitude, centerLongitude);
    }

    internal MapObjectModel AddPoint(double latitude, double longitude)
    {
        var newPoint = new Point(new Position(latitude, longitude));
        var model = new MapObjectModel(newPoint);
        Locations.Add(model);

        return model;
    }

    internal void RemoveLocationsWithId(string id)
    {
        Locations.RemoveAll(m => m.Id == id);
    }

    internal RiskLocationModel Copy()
    {
        return new RiskLocationModel(Geometry);
    }

    internal Feature? ToFeature()
    {
        return Geometry.ToFeatureOrNull();
    }

    internal bool Equals(RiskLocationModel other)
    {
        return Locations.SequenceEqual(other.Locations);
    }
}
