/*
 * Wraps a Mapbox map that lives in a JavaScript module, so Blazor code can drive the map and
 * receive its events. Init creates the map through setupMap and passes it a per-instance id and a
 * .NET object reference. Every later call forwards that id, so each call reaches the map this
 * wrapper created. Outgoing calls serialize features, layers, symbols and filters into JSON text
 * with Newtonsoft, and the layer helpers build fill and line layers and send them through
 * AddLayer. Incoming JSInvokable methods turn JavaScript events into the public callback
 * properties, deserializing feature JSON where needed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components.Maps;
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    internal class OldMapBoxInteropWrapper : AbstractInteropWrapper, IMap
    {
        /// <summary>
        /// A random id generated once per wrapper and passed as the first argument of every map
        /// call, which ties each call to the map set up in Init.
        /// </summary>
        private readonly string _instanceId = System.Guid.NewGuid().ToString();
        private ElementReference _mapElement;
        /// <summary>
        /// JavaScript receives this in Init so it can call the JSInvokable methods below. It stays
        /// null until Init runs and is released in DisposeAsync.
        /// </summary>
        private DotNetObjectReference<OldMapBoxInteropWrapper> _objRef;

        public OldMapBoxInteropWrapper(IJSRuntime js) : base(js,
            "baseMap", "bundles", false)
        {
        }

        /// <summary>
        /// The owning component sets these callback properties, and the Send methods below raise
        /// them. The Action and Func properties are skipped when null. EventCallback is a struct,
        /// so an unset one is invoked on its default value, which holds no delegate.
        /// </summary>
        public EventCallback<string> MarkerClicked { get; set; }
        public System.Action<double, double> MapClicked { get; set; }
        public System.Action<double, double> MapCenterChanged { get; set; }
        public EventCallback<(double lat, double lng, List<string> featureIds)> MapClickedWithFeatures { get; set; }
        public System.Func<double, double, string, Task> MarkerDragged { get; set; }
        public System.Action MapLoaded { get; set; }
        public EventCallback MapIdle { get; set; }
        public EventCallback<Feature> EditableFeatureCreated { get; set; }
        public EventCallback<Feature> EditableFeatureUpdated { get; set; }
        public EventCallback<Feature> EditableFeatureSelectionChanged { get; set; }
        public EventCallback FeatureEditModeEntered { get; set; }

        /// <summary>
        /// The parameterless base Init is blocked because the map needs an element, a token and
        /// settings, so callers must use the overload below.
        /// </summary>
        public override Task Init()
        {
            throw new System.NotSupportedException("Please use the other Init method");
        }

        /// <summary>
        /// This is the entry point and must complete before any other call. It loads the module,
        /// keeps the element, creates the callback reference, and asks setupMap to build the map.
        /// The token, style, zoom, enabled flag, default draw colour, centre and controls flag
        /// travel together as one anonymous object.
        /// </summary>
        public async Task Init(ElementReference mapElementRef, string mapBoxToken, double zoomLevel,
            bool enabled, string defaultDrawColor, IPosition center = null, bool showControls = true)
        {
            await InitJsModule();
            _mapElement = mapElementRef;
            _objRef = DotNetObjectReference.Create(this);
            // When no centre is given, the map opens at latitude 0, longitude 0.
            center ??= new Position(0, 0);
            await JsModule.InvokeVoidAsync("setupMap", _instanceId, _objRef, _mapElement,
                new
                {
                    mapboxApiAccessToken = mapBoxToken,
                    style = "mapbox://styles/example-user/example-style-id",
                    zoom = zoomLevel,
                    enabled,
                    defaultDrawColor,
                    center = new { latitude = center.Latitude, longitude = center.Longitude },
                    showControls
                });
        }

        /// <summary>
        /// The callback reference is released before base disposal. The null check covers a wrapper
        /// that is disposed without Init ever having run.
        /// </summary>
        public override async ValueTask DisposeAsync()
        {
            _objRef?.Dispose();
            await base.DisposeAsync();
        }

        public async Task SetMapCenter(double latitude, double longitude)
        {
            await JsModule.InvokeVoidAsync("setMapCenter", _instanceId, latitude, longitude);
        }

        public async Task SetZoom(double zoom)
        {
            await JsModule.InvokeVoidAsync("setZoom", _instanceId, zoom);
        }

        public async Task FitMapToBounds(double[][] bounds)
        {
            await JsModule.InvokeVoidAsync("fitMapToBounds", _instanceId, bounds);
        }

        public async Task Resize()
        {
            await JsModule.InvokeVoidAsync("resize", _instanceId);
        }

        public async Task FlyTo(double latitude, double longitude, double? zoom)
        {
            await JsModule.InvokeVoidAsync("flyTo", _instanceId, latitude, longitude, zoom);
        }

        /// <summary>
        /// The collection goes to the module as a JSON string rather than as an object, followed by
        /// a fixed false as the fourth argument.
        /// </summary>
        public async Task AddDataSource(FeatureCollection featureCollection, string id)
        {
            await JsModule.InvokeVoidAsync("addDataSource", _instanceId,
                JsonConvert.SerializeObject(featureCollection), id, false);
        }

        public async Task RemoveDataSource(string id)
        {
            await JsModule.InvokeVoidAsync("removeDataSource", _instanceId, id);
        }

        public async Task RemoveLayer(string id)
        {
            await JsModule.InvokeVoidAsync("removeLayer", _instanceId, id);
        }

        /// <summary>
        /// Unpacks the position into latitude and longitude and delegates to the overload below.
        /// </summary>
        public async Task AddMarker(IPosition position, string id, string classNames, string markerImagePath,
            bool draggable = false)
        {
            await AddMarker(position.Latitude, position.Longitude, id, classNames, markerImagePath, draggable);
        }

        public async Task AddMarker(double latitude, double longitude, string id, string classNames,
            string markerImagePath, bool draggable = false)
        {
            // The module receives draggable before the image path, the reverse of this method's
            // parameter order, so keep the argument order in step when changing either side.
            await JsModule.InvokeVoidAsync("addImageMarker", _instanceId, latitude, longitude, id, classNames,
                draggable, markerImagePath);
        }

        public async Task RemoveMarker(string id)
        {
            await JsModule.InvokeVoidAsync("removeMarker", _instanceId, id);
        }

        public async Task RemoveAllMarkers()
        {
            await JsModule.InvokeVoidAsync("removeAllMarkers", _instanceId);
        }

        public async Task StartDrawingPolygon()
        {
            await JsModule.InvokeVoidAsync("startDrawingPolygon", _instanceId);
        }

        public async Task StartDrawingLine()
        {
            await JsModule.InvokeVoidAsync("startDrawingLine", _instanceId);
        }

        public async Task StopDrawing()
        {
            await JsModule.InvokeVoidAsync("stopDrawing", _instanceId);
        }

        public async Task DeselectAllEditableFeatures()
        {
            await JsModule.InvokeVoidAsync("deselectAll", _instanceId);
        }

        /// <summary>
        /// The feature is sent as GeoJSON text serialized by Newtonsoft, not as an interop object.
        /// </summary>
        public async Task AddEditableFeature(Feature feature)
        {
            string json = JsonConvert.SerializeObject(feature);
            await JsModule.InvokeVoidAsync("addFeature", _instanceId, json);
        }

        /// <summary>
        /// Wraps the key/value pairs in GeoJsonProperties, builds a Feature with the given id, and
        /// sends it through the Feature overload.
        /// </summary>
        public async Task AddEditableFeature(IGeometryObject geometry, string id,
            params KeyValuePair<string, object>[] properties)
        {
            Feature feature = new Feature(geometry, new GeoJsonProperties(properties), id);
            await AddEditableFeature(feature);
        }

        public async Task EditFeature(string featureId)
        {
            await JsModule.InvokeVoidAsync("editFeature", _instanceId, featureId);
        }

        public async Task SelectEditableFeature(string featureId)
        {
            await JsModule.InvokeVoidAsync("selectFeature", _instanceId, featureId);
        }

        public async Task RemoveEditableFeature(string featureId)
        {
            await JsModule.InvokeVoidAsync("removeFeature", _instanceId, featureId);
        }

        public async Task RemoveAllEditableFeatures()
        {
            await JsModule.InvokeVoidAsync("removeAllFeatures", _instanceId);
        }

        /// <summary>
        /// This overload and SetDrawableFeatureProperty both unpack a key and a value and end in
        /// the three-argument overload, which is the only one that calls setFeatureProperty.
        /// </summary>
        public Task SetEditableFeatureProperty(string featureId, GeoJsonProperty property)
        {
            return SetEditableFeatureProperty(featureId, property.Key, property.Value);
        }

        public Task SetDrawableFeatureProperty(string featureId, KeyValuePair<string, object> property)
        {
            return SetEditableFeatureProperty(featureId, property.Key, property.Value);
        }

        /// <summary>
        /// Unlike features and layers, the value is passed as a plain object rather than as
        /// Newtonsoft JSON text.
        /// </summary>
        public async Task SetEditableFeatureProperty(string featureId, string property, object value)
        {
            await JsModule.InvokeVoidAsync("setFeatureProperty", _instanceId, featureId, property, value);
        }

        #region Callbacks

        /// <summary>
        /// JavaScript calls this when a marker is clicked. The task from InvokeAsync is not
        /// awaited, so control returns to JavaScript before the handler completes, and the same
        /// holds for the other EventCallback senders.
        /// </summary>
        [JSInvokable]
        public void SendMarkerClicked(string id)
        {
            MarkerClicked.InvokeAsync(id);
        }

        /// <summary>
        /// Raises both click callbacks: MapClicked receives only the coordinates, while
        /// MapClickedWithFeatures also receives the feature id list, packed into one tuple.
        /// </summary>
        [JSInvokable]
        public void SendMapClicked(double lat, double lng, List<string> featureIds)
        {
            MapClicked?.Invoke(lat, lng);
            MapClickedWithFeatures.InvokeAsync((lat, lng, featureIds));
        }

        [JSInvokable]
        public void SendMapLoaded()
        {
            MapLoaded?.Invoke();
        }

        [JSInvokable]
        public void SendMapIdle()
        {
            MapIdle.InvokeAsync();
        }

        [JSInvokable]
        public void SendMapCenterChanged(double lat, double lng)
        {
            MapCenterChanged?.Invoke(lat, lng);
        }

        [JSInvokable]
        public void SendMarkerDragged(double lat, double lng, string id)
        {
            MarkerDragged?.Invoke(lat, lng, id);
        }

        /// <summary>
        /// JavaScript sends the feature as GeoJSON text, and Newtonsoft turns it back into a
        /// Feature before EditableFeatureCreated is raised.
        /// </summary>
        [JSInvokable]
        public void SendFeatureCreated(string geoJsonFeature)
        {
            Feature feature = JsonConvert.DeserializeObject<Feature>(geoJsonFeature);
            EditableFeatureCreated.InvokeAsync(feature);
        }

        [JSInvokable]
        public void SendFeatureUpdated(string geoJsonFeature)
        {
            Feature feature = JsonConvert.DeserializeObject<Feature>(geoJsonFeature);
            EditableFeatureUpdated.InvokeAsync(feature);
        }

        /// <summary>
        /// A null string is forwarded as a null Feature without deserializing.
        /// </summary>
        [JSInvokable]
        public void SendFeatureSelectionChanged(string geoJsonFeature)
        {
            Feature feature = geoJsonFeature == null ? null : JsonConvert.DeserializeObject<Feature>(geoJsonFeature);
            EditableFeatureSelectionChanged.InvokeAsync(feature);
        }

        [JSInvokable]
        public void SendFeatureEditModeEntered()
        {
            FeatureEditModeEntered.InvokeAsync();
        }

        [JSInvokable]
        public void SendFeatureEditModeChanged()
        {
        }

        #endregion

        /// <summary>
        /// Passes expressions built by MapboxExpressions.GetProperty for line-color and line-width.
        /// AddLineLayer prefers a non-null expression, so the constant blue and width 1 apply only
        /// if those expressions are null.
        /// </summary>
        public async Task AddOutlineOnlyLayer(string outlineId, string dataSourceId,
            List<object> lineOpacityExpression = null)
        {
            await AddLineLayer(outlineId, dataSourceId, color: "#0000FF",
                colorExpression: MapboxExpressions.GetProperty("line-color"), opacity: 1f,
                opacityExpression: lineOpacityExpression, width: 1, widthExpression: MapboxExpressions.GetProperty("line-width"));
        }

        /// <summary>
        /// Builds a symbol layer that repeats an icon along each line: placement "line", spacing
        /// 500, overlap allowed, the icon taken from the feature's image-id property and the
        /// opacity from its line-opacity property through get expressions. The layer and the symbol
        /// list go to addArrowLayer as two separate JSON strings, not through AddLayer.
        /// </summary>
        public async Task AddArrowLineLayer(string layerId, string dataSourceId, List<MapboxSymbol> symbols)
        {
            MapboxSymbolLayer arrowLayer = new MapboxSymbolLayer
            {
                Id = layerId,
                Source = dataSourceId,
                Layout = new MapboxSymbolLayout
                {
                    SymbolPlacement = "line",
                    SymbolSpacing = 500,
                    IconAllowOverlap = true,
                    IconImage = new List<string> { "get", "image-id"},
                    IconSize = 1.0,
                    Visibility = "visible",
                },
                Paint = new MapboxSymbolPaint
                {
                    IconOpacity = new List<string> { "get", "line-opacity" }
                }
            };
            await JsModule.InvokeVoidAsync("addArrowLayer", _instanceId, JsonConvert.SerializeObject(arrowLayer), JsonConvert.SerializeObject(symbols));
        }

        /// <summary>
        /// Adds a faint fill (opacity 0.1) and then a fully opaque outline in the same colour from
        /// the same source. The positional fillOpacityExpression lands in AddFillLayer's sixth
        /// parameter, opacityExpression.
        /// </summary>
        public async Task AddFeatureWithOutlineLayers(string fillId, string outlineId, string dataSourceId,
            string color, int lineWidth = 1, List<object> fillOpacityExpression = null, List<object> outlineOpacityExpression = null)
        {
            await AddFillLayer(fillId, dataSourceId, color: color, colorExpression: null, opacity: 0.1f, fillOpacityExpression);
            await AddLineLayer(outlineId, dataSourceId,
                color: color, colorExpression: null, width: lineWidth, opacity: 1f,
                opacityExpression: outlineOpacityExpression);
        }

        /// <summary>
        /// Builds the same fill and outline pair as above, but with fill opacity 0.5, no opacity
        /// expressions, and mapFilter set on both layers.
        /// </summary>
        public async Task AddFeatureFilterLayers(string filterFillId, string filterOutlineId,
            string dataSourceId, List<object> mapFilter, string color)
        {
            await AddFillLayer(filterFillId, dataSourceId, color: color, colorExpression: null, opacity: 0.5f,
                opacityExpression: null, filter: mapFilter);
            await AddLineLayer(filterOutlineId, dataSourceId, color: color, colorExpression: null,
                width: 1, opacity: 1f, opacityExpression: null, filter: mapFilter);
        }

        /// <summary>
        /// Each paint value takes the expression when one is given and the constant otherwise. With
        /// colorExpression null and color "#0000FF", FillColor becomes "#0000FF". With
        /// opacityExpression null and opacity 0.1, FillOpacity becomes 0.1, and it is null if
        /// opacity is null as well.
        /// </summary>
        public async Task AddFillLayer(string layerId, string dataSourceId, string color = "#0000FF",
            List<object> colorExpression = null, float? opacity = 0.1f, List<object> opacityExpression = null,
            List<object> filter = null)
        {
            MapboxFillLayer layer = new MapboxFillLayer { Id = layerId, Source = dataSourceId };
            // The cast to object lets ?? combine a List<object> with a string. Because `as` binds
            // tighter than ??, the right-hand operand is the boxed opacity.
            layer.Paint = new MapboxFillPaint { FillColor = (object)colorExpression ?? color, FillOpacity = opacityExpression ?? opacity as object};
            // Filter stays unset when none is given.
            if (filter != null)
            {
                layer.Filter = filter;
            }
            await AddLayer(layer);
        }

        /// <summary>
        /// Follows the same rule as AddFillLayer for colour, opacity and width: a non-null
        /// expression wins over the constant. The defaults give an opaque blue line of width 1.
        /// </summary>
        public async Task AddLineLayer(string layerId, string dataSourceId, string color = "#0000FF",
            List<object> colorExpression = null, float? opacity = 1, List<object> opacityExpression = null, int? width = 1,
            List<object> widthExpression = null, List<object> filter = null)
        {
            MapboxLineLayer layer = new MapboxLineLayer { Id = layerId, Source = dataSourceId };
            layer.Paint = new MapboxLinePaint
            {
                LineColor = (object)colorExpression ?? color,
                LineOpacity = opacityExpression ?? opacity as object,
                LineWidth = widthExpression ?? width as object

            };
            if (filter != null)
            {
                layer.Filter = filter;
            }
            await AddLayer(layer);
        }

        /// <summary>
        /// Sends the filter as Newtonsoft JSON text for the layer named by filterId.
        /// </summary>
        public async Task UpdateFilter(string filterId, List<object> mapFilter)
        {
            await JsModule.InvokeVoidAsync("updateFilter", _instanceId, filterId, JsonConvert.SerializeObject(mapFilter));
        }

        /// <summary>
        /// Returns the module's popup as a JavaScript object reference, which the caller then
        /// holds.
        /// </summary>
        public async Task<IJSObjectReference> ShowPopup(double lat, double lng, string html)
        {
            return await JsModule.InvokeAsync<IJSObjectReference>("showPopup", _instanceId, lat, lng, html);
        }

        public async Task CloseAllPopups()
        {
            await JsModule.InvokeVoidAsync("closeAllPopups", _instanceId);
        }

        public async Task AddHoverEffect(string layerId, string dataSourceId)
        {
            await JsModule.InvokeVoidAsync("addHoverEffect", _instanceId, layerId, dataSourceId);
        }

        public async Task SetFeatureState(string featureId, string dataSourceId, string stateFeatureName, object value)
        {
            await JsModule.InvokeVoidAsync("setFeatureState", _instanceId, featureId, dataSourceId, stateFeatureName, value);
        }

        /// <summary>
        /// This is the shared final step of AddFillLayer and AddLineLayer: the layer is serialized
        /// to JSON text with Newtonsoft and handed to addLayer along with the instance id.
        /// </summary>
        private async Task AddLayer(MapboxLayer layer)
        {
            string json = JsonConvert.SerializeObject(layer);
            await JsModule.InvokeVoidAsync("addLayer", _instanceId, json);
        }
    }
}
