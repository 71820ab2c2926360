using System.Linq;
using BriroBex.Portable.Common.Extensions;
using GeoJSON.Net.Feature;

namespace BriroBex.Portable.Common.Utils.Extensions;

public static class FeatureExtensions
{
    /// <summary>
    /// The corners of the feature's bounding box, X being longitude and Y latitude.
    /// </summary>
    public static (double minX, double minY, double maxX, double maxY) GetBoundsFromFeature(this Feature feature)
    {
        var positions = feature.Geometry.Positions().ToList();
        return (positions.Min(p => p.Longitude), positions.Min(p => p.Latitude),
            positions.Max(p => p.Longitude), positions.Max(p => p.Latitude));
    }
}
