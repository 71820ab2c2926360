/*
 * Contract for a Mapbox map driven from Blazor through JS interop. Init binds the map to a
 * rendered element with a token, zoom and optional centre. The other members move the camera, add
 * and remove GeoJSON data sources, style layers over them, and manage markers and popups. Load,
 * idle, click and centre events are raised back to .NET. Layers, hover effects and feature state
 * find their data through the id passed to AddDataSource.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Maps;

public interface IBaseMap
{
    Action MapLoaded { get; set; }
    /// <summary>
    /// MapIdle is an EventCallback, so invoking it re-renders the component that receives it; the
    /// Action members run as plain delegates without that re-render.
    /// </summary>
    EventCallback MapIdle {  get; set; }
    Action<double, double> MapClicked { get; set; }
    Action<double, double> MapCenterChanged { get; set; }

    /// <summary>
    /// Init needs the container's ElementReference, so it can only run once that element has
    /// rendered. center defaults to null and showControls to true.
    /// </summary>
    Task Init(
        ElementReference mapElementRef, 
        string mapBoxToken,
        double zoomLevel,        
        bool enabled,
        string defaultDrawColor,
        IPosition? center = null,
        bool showControls = true);

    Task SetMapCenter(double latitude, double longitude);
    Task SetZoom(double zoom);
    Task FitMapToBounds(double[][] bounds);
    Task Resize();

    Task FlyTo(double latitude, double longitude, double? zoom);

    Task AddDataSource(FeatureCollection featureCollection, string id);
    Task RemoveDataSource(string id);
    Task RemoveLayer(string id);

    Task AddMarker(IPosition position, string id, string classNames, string markerImagePath, bool draggable = false);
    Task AddMarker(double latitude, double longitude, string id, string classNames, string markerImagePath, bool draggable = false);
    Task RemoveMarker(string id);
    Task RemoveAllMarkers();

    /// <summary>
    /// Colour defaults to MapConstants.DefaultColor and opacity to DefaultFillOpacity (0.1). Either
    /// can also be given as an expression list, and filter is a Mapbox layer filter that limits
    /// which features draw.
    /// </summary>
    Task AddFillLayer(string layerId, string dataSourceId,
        string color = MapConstants.DefaultColor,
        List<object>? colorExpression = null,
        float? opacity = MapConstants.DefaultFillOpacity,
        List<object>? opacityExpression = null,
        List<object>? filter = null);

    Task AddLineLayer(string layerId, string dataSourceId,
        string color = MapConstants.DefaultColor,
        List<object>? colorExpression = null,
        float? opacity = MapConstants.DefaultLineOpacity,
        List<object>? opacityExpression = null,
        int? width = MapConstants.DefaultLineWidth,
        List<object>? widthExpression = null,
        List<object>? filter = null);

    Task AddOutlineOnlyLayer(string outlineId, string dataSourceId,
        List<object>? lineOpacityExpression = null);

    Task AddArrowLineLayer(string layerId, string dataSourceId, List<MapboxSymbol> symbols);

    Task AddFeatureWithOutlineLayers(string fillId, string outlineId, string dataSourceId, string color, int lineWidth = 1,
        List<object>? fillOpacityExpression = null,
        List<object>? outlineOpacityExpression = null);

    Task AddFeatureFilterLayers(string filterFillId, string filterOutlineId, string dataSourceId,
        List<object> mapFilter, string color);
    Task UpdateFilter(string filterId, List<object> mapFilter);

    /// <summary>
    /// Returns the popup as an IJSObjectReference, which is IAsyncDisposable.
    /// </summary>
    Task<IJSObjectReference> ShowPopup(double lat, double lng, string html);
    Task CloseAllPopups();

    Task AddHoverEffect(string layerId, string dataSourceId);

    Task SetFeatureState(string featureId, string dataSourceId, string statePropertyName, object value);
}
