using System;
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Geometry;
using Position = GeoJSON.Net.Geometry.Position;

namespace BriroBex.Portable.Common.Geography;

public static class GeographyMath
{
    private const double EarthRadiusMetres = 6371000d;

    /// <summary>
    /// The great-circle distance between two positions, in metres.
    /// </summary>
    public static double DistanceInMetres(IPosition from, IPosition to)
    {
        var latitude1 = from.Latitude * Math.PI / 180;
        var latitude2 = to.Latitude * Math.PI / 180;
        var latitudeDelta = latitude2 - latitude1;
        var longitudeDelta = (to.Longitude - from.Longitude) * Math.PI / 180;
        var a = Math.Pow(Math.Sin(latitudeDelta / 2), 2)
                + Math.Cos(latitude1) * Math.Cos(latitude2) * Math.Pow(Math.Sin(longitudeDelta / 2), 2);
        return 2 * EarthRadiusMetres * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    /// <summary>
    /// The centroid of the area inside a closed ring of positions; for a ring with no area (all points in a
    /// line) the average of its points.
    /// </summary>
    public static IPosition CenterOfMass(IEnumerable<IPosition> ring)
    {
        var points = ring.ToList();
        double area = 0, latitude = 0, longitude = 0;
        for (var i = 0; i < points.Count; i++)
        {
            var current = points[i];
            var next = points[(i + 1) % points.Count];
            var cross = current.Longitude * next.Latitude - next.Longitude * current.Latitude;
            area += cross;
            longitude += (current.Longitude + next.Longitude) * cross;
            latitude += (current.Latitude + next.Latitude) * cross;
        }

        if (Math.Abs(area) < 1e-12)
        {
            return new Position(points.Average(p => p.Latitude), points.Average(p => p.Longitude));
        }

        return new Position(latitude / (3 * area), longitude / (3 * area));
    }
}
