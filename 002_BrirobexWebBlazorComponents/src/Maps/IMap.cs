using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

namespace Brirobex.WebBlazor.Components.Maps;

/// <summary>
/// A map drawn in the browser, as the map components drive it: set up once with Init, then
/// sources, layers, markers, popups and editable features are added and removed by id. The
/// callbacks report what the user does on the map.
/// </summary>
public interface IMap
{
    EventCallback<string> MarkerClicked { get; set; }
    Action<double, double> MapClicked { get; set; }
    Action<double, double> MapCenterChanged { get; set; }
    EventCallback<(double lat, double lng, List<string> featureIds)> MapClickedWithFeatures { get; set; }
    Func<double, double, string, Task> MarkerDragged { get; set; }
    Action MapLoaded { get; set; }
    EventCallback MapIdle { get; set; }
    EventCallback<Feature> EditableFeatureCreated { get; set; }
    EventCallback<Feature> EditableFeatureUpdated { get; set; }
    EventCallback<Feature> EditableFeatureSelectionChanged { get; set; }
    EventCallback FeatureEditModeEntered { get; set; }

    Task Init(ElementReference mapElementRef, string mapBoxToken, double zoomLevel, bool enabled,
        string defaultDrawColor, IPosition center = null, bool showControls = true);
    Task SetMapCenter(double latitude, double longitude);
    Task SetZoom(double zoom);
    Task FitMapToBounds(double[][] bounds);
    Task Resize();
    Task FlyTo(double latitude, double longitude, double? zoom = null);
    Task AddDataSource(FeatureCollection featureCollection, string id);
    Task RemoveDataSource(string id);
    Task RemoveLayer(string id);
    Task AddMarker(IPosition position, string id, string classNames, string markerImagePath, bool draggable = false);

    /// <summary>
    /// Without an image path the marker is drawn by its classes alone.
    /// </summary>
    Task AddMarker(double latitude, double longitude, string id, string classNames, string markerImagePath = null,
        bool draggable = false);
    Task RemoveMarker(string id);
    Task RemoveAllMarkers();
    Task StartDrawingPolygon();
    Task DeselectAllEditableFeatures();
    Task EditFeature(string featureId);
    Task RemoveAllEditableFeatures();
    Task AddOutlineOnlyLayer(string outlineId, string dataSourceId, List<object> lineOpacityExpression = null);
    Task AddArrowLineLayer(string layerId, string dataSourceId, List<MapboxSymbol> symbols);
    Task AddFeatureWithOutlineLayers(string fillId, string outlineId, string dataSourceId, string color,
        int lineWidth = 1, List<object> fillOpacityExpression = null, List<object> outlineOpacityExpression = null);
    Task AddFeatureFilterLayers(string filterFillId, string filterOutlineId, string dataSourceId,
        List<object> mapFilter, string color);
    Task UpdateFilter(string filterId, List<object> mapFilter);
    Task<IJSObjectReference> ShowPopup(double lat, double lng, string html);
    Task CloseAllPopups();
    Task AddHoverEffect(string layerId, string dataSourceId);
}
