/*
 * Outcome of a map drawing or editing operation: a finished feature, a deletion or a cancellation,
 * each built by one of the three factory methods.
 */
using GeoJSON.Net.Feature;

namespace Brirobex.WebBlazor.Components.Maps.Drawing;

public sealed record DrawingResult(Feature? Feature, bool IsDeleted, bool IsCanceled)
{
    public static DrawingResult Completed(Feature feature) => new(feature, IsDeleted: false, IsCanceled: false);
    public static DrawingResult Deleted() => new(Feature: null, IsDeleted: true, IsCanceled: false);
    public static DrawingResult Canceled() => new(Feature: null, IsDeleted: false, IsCanceled: true);
}
