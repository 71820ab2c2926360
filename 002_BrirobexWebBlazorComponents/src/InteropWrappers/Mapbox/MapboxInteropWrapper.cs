/*
 * Bridges a Blazor component to a JavaScript map module. Init loads the module, creates a
 * DotNetObjectReference to this wrapper and calls setupMap with an instance id, the element and a
 * config; after that, each command method forwards to a named JS function with the same id. Calls
 * from JS arrive through the JSInvokable Send methods, which turn coordinates, ids or GeoJSON
 * strings into event args and raise the matching event. Layers, collections, filters and features
 * cross as Newtonsoft JSON strings, while other values go to JSInterop as they are.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Utils;
using BriroBex.Portable.Common.Geography;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;

internal sealed class MapboxInteropWrapper : AbstractInteropWrapper, IMapboxInterop
{
    public event EventHandler? Loaded;

    public event EventHandler? Idled;

    public event EventHandler? Removed;

    public event EventHandler<MapClickedEventArgs>? MapClicked;
        
    public event EventHandler<MapCenterChangedEventArgs>? CenterChanged;

    public event EventHandler<MapMarkerClickedEventArgs>? MarkerClicked;

    public event EventHandler<MapMarkerDraggedEventArgs>? MarkerDragged;
         
    public event EventHandler<MapEditableFeatureChangedEventArgs>? FeatureCreated;

    public event EventHandler? FeatureCreateCanceled;

    public event EventHandler<MapEditableFeatureChangedEventArgs>? EditableFeatureUpdated;
        
    public event EventHandler<MapEditableFeatureChangedEventArgs>? EditableFeatureSelectionChanged;
        
    public event EventHandler<MapFeatureEditModeChangedEventArgs>? FeatureEditModeChanged;
        
    public event EventHandler? FeatureEditModeEntered;

    /// <summary>
    /// A fresh GUID per wrapper is passed first to every JS call, beginning with setupMap, so two
    /// maps on one page address separate JS state.
    /// </summary>
    private readonly string _instanceId = Guid.NewGuid().ToString();

    private ElementReference _mapElement;

    private DotNetObjectReference<MapboxInteropWrapper>? _thisDotnetObjectRef;

    public MapboxInteropWrapper(IJSRuntime js)
        : base(js, "baseMap", "bundles", false)
    {
    }

    /// <summary>
    /// Init has to complete before any command method. Those methods all use JsModule with the
    /// null-forgiving operator and do no check of their own.
    /// </summary>
    public async Task Init(ElementReference mapElementRef,
        ISettings settings,
        double initialZoom = 1,
        IPosition? initialPosition = default,
        bool enabled = true)
    {
        await InitJsModule();

        _mapElement = mapElementRef;
        _thisDotnetObjectRef = DotNetObjectReference.Create(this);
        // A missing position becomes latitude 0, longitude 0. With the default zoom of 1, the map
        // opens on that point.
        initialPosition ??= new Position(0, 0);

        var mapConfig = new
        {
            accessToken = settings.MapBoxToken,
            style = "mapbox://styles/example-user/cl47qtsuv000015pk1tez627v",
            initialZoom,
            mapEnabled = enabled,
            clickableBackgroundColour = "#FFFFFF",
            initialPosition = new { Latitude = initialPosition.Latitude, Longitude = initialPosition.Longitude },
            navigationControl = true
        };
        
        // Passing the object reference here is what lets JS call the JSInvokable methods below;
        // without it, none of the events would ever fire.
        await this.JsModule!.InvokeVoidAsync("setupMap", _instanceId, _thisDotnetObjectRef, _mapElement, mapConfig);
    }

    /// <summary>
    /// Removed is raised before the JS map is removed, so handlers run while the map still exists.
    /// </summary>
    public override async ValueTask DisposeAsync()
    {
        this.Removed?.Invoke(this, EventArgs.Empty);

        // If Init never ran, there is no module and no reference. The removeMap call is then
        // skipped, and the null-conditional Dispose below does nothing.
        if (this.JsModule != null)
        {
            await this.JsModule.InvokeVoidAsync("removeMap", this._instanceId);
        }

        // The reference is released only after removeMap has been awaited, so it stays valid for
        // as long as the JS map it was given to.
        this._thisDotnetObjectRef?.Dispose();

        // The base is disposed last, after the module has been used for removeMap.
        await base.DisposeAsync();
    }

    [JSInvokable]
    public void SendMapLoaded()
    {
        this.Loaded?.Invoke(this, EventArgs.Empty);
    }

    [JSInvokable]
    public void SendMapIdle()
    {
        this.Idled?.Invoke(this, EventArgs.Empty);
    }
    
    /// <summary>
    /// The clicked point and the list of feature ids go into one event args object. When no handler
    /// is attached, the null-conditional invoke does nothing.
    /// </summary>
    [JSInvokable]
    public void SendMapClicked(double latitude, double longitude, List<string> featureIds)
    {
        this.MapClicked?.Invoke(this, new MapClickedEventArgs(new Position(latitude, longitude), featureIds));
    }
        
    [JSInvokable]
    public void SendMapCenterChanged(double latitude, double longitude)
    {
        this.CenterChanged?.Invoke(this, new MapCenterChangedEventArgs(new Position(latitude, longitude)));
    }

    [JSInvokable]
    public void SendMarkerClicked(string id)
    {
        this.MarkerClicked?.Invoke(this, new MapMarkerClickedEventArgs(id));
    }

    [JSInvokable]
    public void SendMarkerDragged(double latitude, double longitude, string id)
    {
        this.MarkerDragged?.Invoke(this, new MapMarkerDraggedEventArgs(id, new Position(latitude, longitude)));
    }

    /// <summary>
    /// The feature arrives as a GeoJSON string and is parsed with Newtonsoft into a GeoJSON.Net
    /// Feature before the event is raised.
    /// </summary>
    [JSInvokable]
    public void SendFeatureCreated(string geoJsonFeature)
    {
        var feature = JsonConvert.DeserializeObject<Feature>(geoJsonFeature)!;

        this.FeatureCreated?.Invoke(this, new MapEditableFeatureChangedEventArgs(feature));
    }

    [JSInvokable]
    public void SendFeatureCreateCanceled()
    {
        this.FeatureCreateCanceled?.Invoke(this, EventArgs.Empty);
    }

    [JSInvokable]
    public void SendFeatureUpdated(string geoJsonFeature)
    {
        var feature = JsonConvert.DeserializeObject<Feature>(geoJsonFeature)!;

        this.EditableFeatureUpdated?.Invoke(this, new MapEditableFeatureChangedEventArgs(feature));
    }

    /// <summary>
    /// A null string gives a null feature in the event args without attempting to parse, unlike the
    /// create and update callbacks.
    /// </summary>
    [JSInvokable]
    public void SendFeatureSelectionChanged(string? geoJsonFeature)
    {
        Feature? feature = geoJsonFeature == null
            ? null
            : JsonConvert.DeserializeObject<Feature>(geoJsonFeature);

        this.EditableFeatureSelectionChanged?.Invoke(this, new MapEditableFeatureChangedEventArgs(feature));
    }

    /// <summary>
    /// The mode string is matched exactly and case-sensitively. For example, "draw_line_string"
    /// becomes DrawLine, while any unlisted value, or "Simple_Select" with different casing,
    /// becomes Unknown.
    /// </summary>
    [JSInvokable]
    public void SendFeatureEditModeChanged(string mode)
    {
        FeatureEditModeChanged?.Invoke(
            this,
            new MapFeatureEditModeChangedEventArgs(
                mode switch
                {
                    "simple_select" => FeatureEditMode.SimpleSelect,
                    "direct_select" => FeatureEditMode.DirectSelect,
                    "draw_polygon" => FeatureEditMode.DrawPolygon,
                    "draw_line_string" => FeatureEditMode.DrawLine,
                    _ => FeatureEditMode.Unknown
                }
            )
        );
    }

    [JSInvokable]
    public void SendFeatureEditModeEntered()
    {
        this.FeatureEditModeEntered?.Invoke(this, EventArgs.Empty);
    }

    /// <inheritdoc />
    public async Task MoveTo(IPosition position)
    {
        await this.JsModule!.InvokeVoidAsync("setMapCenter", this._instanceId, position.Latitude, position.Longitude);
    }

    /// <inheritdoc />
    public async Task MoveToAnimated(IPosition position, double? zoom = default)
    {
        // A null zoom is passed through as is, leaving the zoom choice to the JS flyTo function.
        await this.JsModule!.InvokeVoidAsync("flyTo", this._instanceId, position.Latitude, position.Longitude, zoom);
    }

    /// <inheritdoc />
    public async Task SetZoom(double zoom)
    {
        await this.JsModule!.InvokeVoidAsync("setZoom", this._instanceId, zoom);
    }
        
    /// <inheritdoc />
    public async Task MoveToBoundingBox(BoundingBox boundingBox)
    {
        // MapUtils converts the bounding box into the array form that fitMapToBounds receives.
        var arr = MapUtils.ConvertBoundingBoxToMapBoundsArray(boundingBox);
        await this.JsModule!.InvokeVoidAsync("fitMapToBounds", this._instanceId, arr);
    }

    /// <inheritdoc />
    public async Task Resize()
    {
        await this.JsModule!.InvokeVoidAsync("resize", this._instanceId);
    }

    /// <inheritdoc />
    public async Task AddMarker(string markerId, IPosition position, string html, MarkerAnchor anchor, bool clickable = false, bool draggable = false)
    {
        // The anchor is sent as its enum member name in lower case, so a member named Bottom would
        // be sent as "bottom".
        await this.JsModule!.InvokeVoidAsync(
            "addMarker",
            this._instanceId,
            markerId,
            position.Latitude,
            position.Longitude,
            html,
            anchor.ToString().ToLowerInvariant(),
            clickable,
            draggable
        );
    }

    /// <inheritdoc />
    public async Task RemoveMarker(string markerId)
    {
        await this.JsModule!.InvokeVoidAsync("removeMarker", this._instanceId, markerId);
    }

    /// <inheritdoc />
    public async Task RemoveAllMarkers()
    {
        await this.JsModule!.InvokeVoidAsync("removeAllMarkers", this._instanceId);
    }

    /// <inheritdoc />
    public async Task AddGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection, bool dynamic = false)
    {
        // addDataSource, setDataSource and updateDataSource all take the serialised collection
        // before the data source id. removeDataSource takes only the id.
        await this.JsModule!.InvokeVoidAsync("addDataSource",
            this._instanceId,
            JsonConvert.SerializeObject(featureCollection),
            dataSourceId,
            dynamic
        );
    }

    /// <inheritdoc />
    public async Task SetGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection)
    {
        await this.JsModule!.InvokeVoidAsync("setDataSource",
            this._instanceId,
            JsonConvert.SerializeObject(featureCollection),
            dataSourceId
        );
    }
        
    /// <inheritdoc />
    public async Task UpdateGeoJsonDataSource(string dataSourceId, FeatureCollection featureCollection)
    {
        await this.JsModule!.InvokeVoidAsync("updateDataSource",
            this._instanceId,
            JsonConvert.SerializeObject(featureCollection),
            dataSourceId
        );
    }

    /// <inheritdoc />
    public async Task RemoveDataSource(string dataSourceId)
    {
        await this.JsModule!.InvokeVoidAsync("removeDataSource", this._instanceId, dataSourceId);
    }

    /// <inheritdoc />
    public async Task AddLayer(MapboxLayer layer)
    {
        // SerializeObject uses the runtime type, so a MapboxFillLayer passed as MapboxLayer still
        // writes its paint block. The JsonProperty names apply only because Newtonsoft, not the
        // JSInterop serialiser, writes this JSON.
        var json = JsonConvert.SerializeObject(layer);
        
        await this.JsModule!.InvokeVoidAsync("addLayer", this._instanceId, json);
    }

    /// <inheritdoc />
    public async Task RemoveLayer(string layerId)
    {
        await this.JsModule!.InvokeVoidAsync("removeLayer", this._instanceId, layerId);
    }
        
    /// <inheritdoc />
    public async Task SetLayerPaintProperty(string layerId, string key, object value)
    {
        // The value is turned into a JSON string first, so an expression list reaches JS as text
        // rather than as an array.
        await this.JsModule!.InvokeVoidAsync("setPaintProperty",
            this._instanceId,
            layerId,
            key,
            JsonConvert.SerializeObject(value)
        );
    }

    /// <inheritdoc />
    public async Task AddHoverEffect(string layerId, string dataSourceId)
    {
        await this.JsModule!.InvokeVoidAsync("addHoverEffect",
            this._instanceId,
            layerId,
            dataSourceId
        );
    }
        
    /// <inheritdoc />
    public async Task RemoveHoverEffect(string layerId, string dataSourceId)
    {
        await this.JsModule!.InvokeVoidAsync("removeHoverEffect",
            this._instanceId,
            layerId,
            dataSourceId 
        );
    }
    
    /// <inheritdoc />
    public async Task UpdateFilter(string filterId, List<object> mapFilter)
    {
        // The filter list is sent as a JSON string, like a layer's own filter.
        await this.JsModule!.InvokeVoidAsync("updateFilter",
            this._instanceId,
            filterId,
            JsonConvert.SerializeObject(mapFilter)
        );
    }
        
    /// <inheritdoc />
    public async Task SetFeatureState(string featureId, string dataSourceId, GeoJsonProperty property)
    {
        // Unlike the paint and filter calls, the property value is passed raw, so JSInterop's own
        // serialiser writes it and Newtonsoft attributes on it do not apply.
        await this.JsModule!.InvokeVoidAsync("setFeatureState",
            this._instanceId,
            featureId,
            dataSourceId,
            property.Key,
            property.Value
        );
    }

    /// <inheritdoc />
    public async Task StartDrawingPolygon()
    {
        await this.JsModule!.InvokeVoidAsync("startDrawingPolygon", this._instanceId);
    }

    /// <inheritdoc />
    public async Task StartDrawingLine()
    {
        await this.JsModule!.InvokeVoidAsync("startDrawingLine", this._instanceId);
    }

    /// <inheritdoc />
    public async Task StopDrawing()
    {
        await this.JsModule!.InvokeVoidAsync("stopDrawing", this._instanceId);
    }

    /// <inheritdoc />
    public async Task AddEditableFeature(Feature feature)
    {
        var json = JsonConvert.SerializeObject(feature);
        
        await this.JsModule!.InvokeVoidAsync("addFeature", this._instanceId, json);
    }

    /// <inheritdoc />
    public async Task EditFeature(string featureId)
    {
        await this.JsModule!.InvokeVoidAsync("editFeature", this._instanceId, featureId);
    }

    /// <inheritdoc />
    public async Task SelectEditableFeature(string featureId)
    {
        await this.JsModule!.InvokeVoidAsync("selectFeature", this._instanceId, featureId);
    }

    /// <inheritdoc />
    public async Task RemoveEditableFeature(string featureId)
    {
        await this.JsModule!.InvokeVoidAsync("removeFeature", this._instanceId, featureId);
    }

    /// <inheritdoc />
    public async Task DeselectAllEditableFeatures()
    {
        await this.JsModule!.InvokeVoidAsync("deselectAll", this._instanceId);
    }

    /// <inheritdoc />
    public async Task RemoveAllEditableFeatures()
    {
        await this.JsModule!.InvokeVoidAsync("removeAllFeatures", this._instanceId);
    }

    /// <inheritdoc />
    public async Task SetEditableFeatureProperty(string featureId, GeoJsonProperty property)
    {
        // Both this overload and the KeyValuePair overload below funnel into the three-argument
        // version, so all three make the same setFeatureProperty call.
        await this.SetEditableFeatureProperty(featureId, property.Key, property.Value);
    }

    /// <inheritdoc />
    public async Task SetDrawableFeatureProperty(string featureId, KeyValuePair<string, object> property)
    {
        await this.SetEditableFeatureProperty(featureId, property.Key, property.Value);
    }
        
    /// <inheritdoc />
    public async Task SetEditableFeatureProperty(string featureId, string property, object value)
    {
        await this.JsModule!.InvokeVoidAsync("setFeatureProperty",
            this._instanceId,
            featureId,
            property,
            value
        );
    }
    
    /// <summary>
    /// The returned reference is IAsyncDisposable and is not kept here, so the caller owns it.
    /// RemoveAllPopups closes popups by instance id instead of through these references.
    /// </summary>
    public async Task<IJSObjectReference> AddPopup(IPosition position, string html)
    {
        return await this.JsModule!.InvokeAsync<IJSObjectReference>(
            "showPopup",
            this._instanceId,
            position.Latitude,
            position.Longitude,
            html
        );
    }

    public async Task RemoveAllPopups()
    {
        await this.JsModule!.InvokeVoidAsync("closeAllPopups", this._instanceId);
    }
}
