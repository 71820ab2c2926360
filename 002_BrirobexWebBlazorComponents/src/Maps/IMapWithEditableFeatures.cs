/*
 * Extends IBaseMap with drawing and editing of GeoJSON features. Callers start or stop polygon and
 * line drawing, and add, select, edit and remove features by id. They receive the resulting
 * Feature through the created, updated and selection-changed callbacks.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Maps.Drawing;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Maps;

public interface IMapWithEditableFeatures : IBaseMap
{
    EventCallback<Feature> EditableFeatureCreated { get; set; }
    EventCallback<Feature> EditableFeatureUpdated { get; set; }
    EventCallback<Feature> EditableFeatureSelectionChanged { get; set; }
    EventCallback FeatureEditModeEntered { get; set; }

    Task StartDrawingPolygon();
    Task StartDrawingLine();
    Task StopDrawing();

    Task DeselectAllEditableFeatures();
    Task AddEditableFeature(Feature feature);
    /// <summary>
    /// Builds a feature from a geometry, an id and any number of properties; because of params,
    /// passing none is allowed.
    /// </summary>
    Task AddEditableFeature(IGeometryObject geometry, string id, params KeyValuePair<string, object>[] properties);
    Task EditFeature(string featureId);
    Task RemoveEditableFeature(string featureId);
    Task RemoveAllEditableFeatures();
    Task SelectEditableFeature(string featureId);
    Task SetEditableFeatureProperty(string featureId, string property, object value);
    Task SetEditableFeatureProperty(string featureId, GeoJsonProperty property);
}
