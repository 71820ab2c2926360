using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Geography;

namespace BriroBex.Portable.Common.Utils;

public static class GeographyUtils
{
    /// <summary>
    /// The map zoom level at which a circle of the given radius in metres fills a view about 500 pixels
    /// across, e.g. 1,000 m gives about 15 and 1,300,000 m about 5. The result stays within 0 to 22.
    /// </summary>
    public static double ConvertRadiusToZoomLevel(double radiusMetres)
    {
        const double metresPerPixelAtZoomZero = 156543.03392;
        var metresPerPixel = Math.Max(radiusMetres, 1) * 2 / 500;
        return Math.Clamp(Math.Log2(metresPerPixelAtZoomZero / metresPerPixel), 0, 22);
    }

    /// <summary>
    /// Whether every box lies within the given number of metres of every other box (overlapping boxes are 0
    /// metres apart). Fewer than two boxes always pass.
    /// </summary>
    public static bool IsDistanceBetweenEachBoundingBoxInRange(IReadOnlyList<BoundingBox> boxes, double metres)
    {
        for (var i = 0; i < boxes.Count; i++)
        {
            for (var j = i + 1; j < boxes.Count; j++)
            {
                if (DistanceInMetres(boxes[i], boxes[j]) > metres)
                {
                    return false;
                }
            }
        }

        return true;
    }

    private static double DistanceInMetres(BoundingBox a, BoundingBox b)
    {
        var latitudeGap = Math.Max(0, Math.Max(a.Min.Latitude - b.Max.Latitude, b.Min.Latitude - a.Max.Latitude));
        var longitudeGap = Math.Max(0, Math.Max(a.Min.Longitude - b.Max.Longitude, b.Min.Longitude - a.Max.Longitude));
        var meanLatitude = (a.Center.Latitude + b.Center.Latitude) / 2 * Math.PI / 180;
        var north = latitudeGap * 111320d;
        var east = longitudeGap * 111320d * Math.Cos(meanLatitude);
        return Math.Sqrt(north * north + east * east);
    }
}
