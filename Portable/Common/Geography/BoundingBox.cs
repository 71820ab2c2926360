using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Extensions;
using GeoJSON.Net.Geometry;
using Position = GeoJSON.Net.Geometry.Position;

namespace BriroBex.Portable.Common.Geography;

/// <summary>
/// A latitude/longitude rectangle: Min is the south-west corner, Max the north-east one.
/// </summary>
public class BoundingBox
{
    private const double MetresPerDegreeLatitude = 111320d;

    public BoundingBox(IPosition min, IPosition max)
    {
        Min = new Position(min.Latitude, min.Longitude);
        Max = new Position(max.Latitude, max.Longitude);
    }

    public IPosition Min { get; private set; }

    public IPosition Max { get; private set; }

    /// <summary>
    /// The middle of the box; setting it moves the box there without changing its size.
    /// </summary>
    public IPosition Center
    {
        get => new Position((Min.Latitude + Max.Latitude) / 2, (Min.Longitude + Max.Longitude) / 2);
        set
        {
            var halfLatitude = (Max.Latitude - Min.Latitude) / 2;
            var halfLongitude = (Max.Longitude - Min.Longitude) / 2;
            Min = new Position(value.Latitude - halfLatitude, value.Longitude - halfLongitude);
            Max = new Position(value.Latitude + halfLatitude, value.Longitude + halfLongitude);
        }
    }

    /// <summary>
    /// Half the diagonal, in metres.
    /// </summary>
    public double Radius => GeographyMath.DistanceInMetres(Min, Max) / 2;

    /// <summary>
    /// Widens the box on every side by the given share of its size, e.g. 0.2 adds 20% of the height above and
    /// below and 20% of the width left and right.
    /// </summary>
    public void Pad(double fraction)
    {
        var latitudePadding = (Max.Latitude - Min.Latitude) * fraction;
        var longitudePadding = (Max.Longitude - Min.Longitude) * fraction;
        Min = new Position(Min.Latitude - latitudePadding, Min.Longitude - longitudePadding);
        Max = new Position(Max.Latitude + latitudePadding, Max.Longitude + longitudePadding);
    }

    /// <summary>
    /// The smallest box holding every position of the geometry.
    /// </summary>
    public static BoundingBox FromGeometry(IGeometryObject geometry) => FromPositions(geometry.Positions());

    /// <summary>
    /// The smallest box holding every position of all the geometries.
    /// </summary>
    public static BoundingBox FromGeometries(IEnumerable<IGeometryObject> geometries) =>
        FromPositions(geometries.SelectMany(g => g.Positions()));

    /// <summary>
    /// The box reaching the given number of metres north, south, east and west of the centre.
    /// </summary>
    public static BoundingBox FromPositionAndRadius(IPosition centre, double radiusMetres)
    {
        var latitudeOffset = radiusMetres / MetresPerDegreeLatitude;
        var longitudeOffset = radiusMetres / (MetresPerDegreeLatitude * Math.Cos(centre.Latitude * Math.PI / 180));
        return new BoundingBox(
            new Position(centre.Latitude - latitudeOffset, centre.Longitude - longitudeOffset),
            new Position(centre.Latitude + latitudeOffset, centre.Longitude + longitudeOffset));
    }

    private static BoundingBox FromPositions(IEnumerable<IPosition> positions)
    {
        var list = positions.ToList();
        if (list.Count == 0)
        {
            throw new ArgumentException("A bounding box needs at least one position.", nameof(positions));
        }

        return new BoundingBox(
            new Position(list.Min(p => p.Latitude), list.Min(p => p.Longitude)),
            new Position(list.Max(p => p.Latitude), list.Max(p => p.Longitude)));
    }
}
