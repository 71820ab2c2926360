using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.Maps.Drawing;
using BriroBex.Portable.Common.Geography;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Maps;

/// <summary>
/// Mapbox map whose drawing methods return a task that completes when the user completes the
/// drawing.
/// </summary>
public interface IMapboxMap
{
    Task MoveToBoundingBox(BoundingBox boundingBox);

    /// <summary>
    /// Same pattern as DrawLine, completing with a DrawingResult once the user completes the
    /// polygon.
    /// </summary>
    Task<DrawingResult> DrawPolygon();

    /// <summary>
    /// Start drawing a new line on the map
    /// </summary>
    /// <returns>Task which is completed once the user completes their drawing, the feature will be a linestring in a featurecollection</returns>
    Task<DrawingResult> DrawLine();

    /// <summary>
    /// Edit the existing feature
    /// </summary>
    /// <returns>Task which is completed once the user completes their drawing, the feature will match the input feature type</returns>
    Task<DrawingResult> EditFeature(Feature feature);

    /// <summary>
    /// CompleteDrawing and CancelDrawing finish the current drawing.
    /// </summary>
    Task CompleteDrawing();
    Task CancelDrawing();

    Task AddPopup(IPosition position, string html);
    Task RemoveAllPopups();
}
