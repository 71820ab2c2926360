using BriroBex.Portable.Common.Geography;

namespace Brirobex.WebBlazor.Components.Utils;

internal static class MapUtils
{
    /// <summary>
    /// Bounds are read as (minLon, minLat, maxLon, maxLat) and returned as latitude-first corners;
    /// padding is a fraction of size, so 0.1 widens each side by ten percent.
    /// </summary>
    public static double[][] ConvertBoundsToMapBoundsArray((double, double, double, double) bounds, double padding = 0)
    {
        double boundsWidth = bounds.Item3 - bounds.Item1;
        double boundsHeight = bounds.Item4 - bounds.Item2;

        return [
            [bounds.Item2 - padding * boundsHeight, bounds.Item1 - padding * boundsWidth],
            [bounds.Item4 + padding * boundsHeight, bounds.Item3 + padding * boundsWidth]
        ];
    }

    /// <summary>
    /// Unlike the tuple overload, this returns longitude-first pairs.
    /// </summary>
    public static double[][] ConvertBoundingBoxToMapBoundsArray(BoundingBox boundingBox)
    {
        return [
            [boundingBox.Min.Longitude, boundingBox.Min.Latitude],
            [boundingBox.Max.Longitude, boundingBox.Max.Latitude]
        ];
    }

    /// <summary>
    /// Used to find the relevant feature Id matching a list of available features.
    /// Works by only looking for the first legal relevant feature Id.
    /// </summary>
    /// <param name="featureIds">The priority ordered feature Ids that are relevant.</param>
    /// <param name="source">The available features.</param>
    /// <param name="relevantFeatureIds">The function to retrieve relevant feature Ids from source entries.</param>
    /// <param name="featureId">The first matching feature Id, or null if none matches.</param>
    public static T FirstObjectMatchingFeatureId<T>(IEnumerable<string> featureIds, IEnumerable<T> source, Func<T, IEnumerable<string>> relevantFeatureIds, out string featureId) where T : class
    {
        // Priority comes from featureIds order, not source order; the source is enumerated
        // repeatedly, so pass a materialised collection.
        string firstMatchingFeatureId = featureIds.FirstOrDefault(id => source.Any(t => relevantFeatureIds(t).Any(rid => rid == id)));

        featureId = firstMatchingFeatureId;
        if (firstMatchingFeatureId is not null)
        {
            return source.FirstOrDefault(t => relevantFeatureIds(t).Any(rid => rid == firstMatchingFeatureId));
        }

        // Returns null together with a null featureId when nothing matches.
        return default;
    }
}
