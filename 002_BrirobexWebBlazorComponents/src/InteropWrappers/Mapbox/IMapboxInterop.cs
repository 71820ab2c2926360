/*
 * Defines the calls a map component makes into a Mapbox JavaScript map and the events the map
 * raises back. Callers move and zoom the view and place markers by string id. They register
 * GeoJSON data sources, which hover effects and feature states then name by id. They also drive
 * polygon and line drawing tools, whose edits come back as feature events. Every operation returns
 * a Task, and AddPopup's Task yields an IJSObjectReference to the popup.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Brirobex.WebBlazor.Components.Maps;
using BriroBex.Portable.Common.Geography;
namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;

public interface IMapboxInterop
{
    #region Event Handlers

    event EventHandler Loaded;

    event EventHandler Idled;

    event EventHandler Removed;

    event EventHandler<MapClickedEventArgs> MapClicked;

    event EventHandler<MapCenterChangedEventArgs> CenterChanged;

    event EventHandler<MapMarkerClickedEventArgs> MarkerClicked;

    event EventHandler<MapMarkerDraggedEventArgs> MarkerDragged;

    event EventHandler<MapEditableFeatureChangedEventArgs> FeatureCreated;
    event EventHandler FeatureCreateCanceled;
    event EventHandler<MapEditableFeatureChangedEventArgs> EditableFeatureUpdated;
    event EventHandler<MapEditableFeatureChangedEventArgs> EditableFeatureSelectionChanged;
    event EventHandler<MapFeatureEditModeChangedEventArgs> FeatureEditModeChanged;
    event EventHandler FeatureEditModeEntered;
    #endregion Event Handlers

    #region Map Manipulation

    Task MoveTo(IPosition position);
    Task MoveToAnimated(IPosition position, double? zoom = null);
    Task SetZoom(double zoom);
    Task MoveToBoundingBox(BoundingBox boundingBox);
    Task Resize();
    #endregion Map Manipulation

    #region Markers

    /// <summary>
    /// Both clickable and draggable default to false.
    /// </summary>
    Task AddMarker(string markerId, IPosition position, string html, MarkerAnchor anchor, bool clickable = false,
        bool draggable = false);

    Task RemoveMarker(string markerId);

    Task RemoveAllMarkers();
    #endregion Markers

    #region Layers

    /// <summary>
    /// Registers a source under dataSourceId; the Set, Update and Remove calls below take that same
    /// id.
    /// </summary>
    Task AddGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection, bool dynamic = false);

    Task SetGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection);

    Task UpdateGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection);

    Task RemoveDataSource(string dataSourceId);

    Task AddLayer(MapboxLayer layer);

    Task RemoveLayer(string layerId);

    Task SetLayerPaintProperty(string layerId, string key, object value);

    Task AddHoverEffect(string layerId, string dataSourceId);

    Task RemoveHoverEffect(string layerId, string dataSourceId);

    Task UpdateFilter(string filterId, List<object> mapFilter);

    Task SetFeatureState(string featureId, string dataSourceId, GeoJsonProperty property);
    #endregion Layers

    #region Drawing Tools

    Task StartDrawingPolygon();
    Task StartDrawingLine();
    Task StopDrawing();
    Task AddEditableFeature(Feature feature);
    Task EditFeature(string featureId);
    Task SelectEditableFeature(string featureId);
    Task RemoveEditableFeature(string featureId);
    Task DeselectAllEditableFeatures();
    Task RemoveAllEditableFeatures();
    /// <summary>
    /// Two overloads set an editable feature's property, one from a GeoJsonProperty and one from a
    /// name and a value.
    /// </summary>
    Task SetEditableFeatureProperty(string featureId, GeoJsonProperty property);
    /// <summary>
    /// Unlike the editable-feature overloads, this takes the property as a KeyValuePair of name and
    /// value.
    /// </summary>
    Task SetDrawableFeatureProperty(string featureId, KeyValuePair<string, object> property);
    Task SetEditableFeatureProperty(string featureId, string property, object value);
    #endregion Drawing Tools

    #region Popups
    /// <summary>
    /// Returns the popup's JavaScript object reference, which is IAsyncDisposable, so the caller
    /// can dispose it.
    /// </summary>
    Task<IJSObjectReference> AddPopup(IPosition position, string html);

    Task RemoveAllPopups();
    #endregion Popups
}
