using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Geography;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace BriroBex.Portable.Common.Utils;

public static class GeometryUtils
{
    /// <summary>
    /// The centre of the feature's bounding box and the distance in metres from it to the box's corner, so a
    /// circle of that radius holds the whole feature.
    /// </summary>
    public static (double Latitude, double Longitude, double Radius) GetCentreAndRadiusOfPolygonFromBounds(Feature feature)
    {
        var box = BoundingBox.FromGeometry(feature.Geometry);
        return (box.Center.Latitude, box.Center.Longitude, box.Radius);
    }

    /// <summary>
    /// All polygons of the features as one multi-polygon; null when the features hold no polygon.
    /// </summary>
    public static MultiPolygon CombineFeaturesIntoOneMultiPolygon(IEnumerable<Feature> features)
    {
        var polygons = features.SelectMany(f => f.Geometry.FlattenToPolygons()).ToList();
        return polygons.Count == 0 ? null : new MultiPolygon(polygons);
    }
}
