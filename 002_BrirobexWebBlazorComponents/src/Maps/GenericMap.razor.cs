/*
 * Hosts a JavaScript-backed map made by the injected `IMapFactory`, inside a container with left
 * and right content slots. `BuildRenderTree` captures the map's element. On the first
 * `OnAfterRenderAsync` the map is created, every parameter callback is copied onto it, and it is
 * initialised at a start centre and zoom. When the map reports that it has loaded, `IsMapLoaded`
 * is set, the view is re-centred and zoomed, and only then is `OnMapLoaded` raised. After that,
 * changes to `DefaultLocation` and `DefaultZoomRadiusMetres` are pushed to the live map. The
 * internal helpers group the data-source and layer calls for one `FeatureLayerId`; they rely on
 * `Map`, which is assigned only after the first render.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos;
using Brirobex.WebBlazor.Components.Models.Maps;
using Brirobex.WebBlazor.Components.Utils;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Maps;

public class GenericMap : ComponentBase
{
    //Only used to setup the map camera, will only get set to this value if no other location is available
    private const double AustralasiaLat = -30.5;
    private const double AustralasiaLong = 150.7;
    /// <summary>
    /// Used as the zoom radius only when a `DefaultLocation` is given and `DefaultZoomRadiusMetres`
    /// is not.
    /// </summary>
    protected const int DefaultUserLocationZoomRadiusMetres = 1000;
    /// <summary>
    /// This is the wide view used around the fallback centre when neither a location nor a radius
    /// is supplied.
    /// </summary>
    private const int DefaultNoLocationZoomMetres = 1300000;
    private const int InitialZoomLevel = 3;

    [Parameter]
    public string? Class { get; set; }

    [Inject]
    private IMapFactory? MapFactory { get; set; }

    [Parameter]
    public EventCallback OnMapLoaded { get; set; }

    [Parameter]
    public EventCallback OnMapIdle { get; set; }

    /// <summary>
    /// This is a plain delegate rather than an `EventCallback`; `SetMapCenter` calls it with a
    /// null-conditional, so leaving it unset is tolerated there.
    /// </summary>
    [Parameter]
    public Action<double, double> OnMapCenterChanged { get; set; } = null!;

    [Parameter]
    public Action<double, double> OnMapClicked { get; set; } = null!;

    [Parameter]
    public EventCallback<(double lat, double lng, List<string> features)> OnMapClickedWithFeatures { get; set; }

    [Parameter]
    public EventCallback<string> OnMarkerClicked { get; set; }

    [Parameter]
    public Func<double, double, string, Task> OnMarkerDragged { get; set; } = null!;

    [Parameter]
    public EventCallback OnFeatureEditModeEntered { get; set; }

    [Parameter]
    public EventCallback<Feature> OnEditableFeatureCreated { get; set; }

    [Parameter]
    public EventCallback<Feature> OnEditableFeatureUpdated { get; set; }

    [Parameter]
    public EventCallback<Feature> OnEditableFeatureSelectionChanged { get; set; }

    private LocationDto? _defaultLocation;

    /// <summary>
    /// Parameters are reassigned on every parent render, so the setter compares first and moves the
    /// map only on a real change.
    /// </summary>
    [Parameter]
    public LocationDto? DefaultLocation
    {
        get => _defaultLocation;
        set
        {
            if (_defaultLocation == value)
            {
                return;
            }

            _defaultLocation = value;

            // Before the load the value is only stored; the start-up code reads it later. Setting
            // it to null after the load leaves the map where it is.
            if (IsMapLoaded && value != null)
            {
                // A setter cannot await, so the re-centring is queued on the component's
                // dispatcher instead.
                InvokeAsync(async () =>
                {
                    await SetMapCenter(value.Latitude, value.Longitude);
                });
            }
        }
    }

    [Inject]
    private ISettings Settings { get; set; } = null!;

    [Parameter]
    public string? DefaultDrawColor { get; set; } = "#0099CC";

    [Parameter]
    public bool MapEnabled { get; set; } = true;

    [Parameter]
    public bool ShowControls { get; set; } = true;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    private double? _defaultZoomRadiusMetres;

    [Parameter]
    public double? DefaultZoomRadiusMetres
    {
        get => _defaultZoomRadiusMetres;
        set
        {
            // A tolerant comparison keeps tiny floating-point differences between renders from
            // re-zooming the map.
            if (MathUtils.NearlyEqual(_defaultZoomRadiusMetres, value))
            {
                return;
            }

            _defaultZoomRadiusMetres = value;

            if (IsMapLoaded && value != null)
            {
                InvokeAsync(async () =>
                {
                    await Map.SetZoom(GeographyUtils.ConvertRadiusToZoomLevel(value.Value));
                });
            }
        }
    }

    [Parameter]
    public RenderFragment? LeftContent { get; set; }

    [Parameter]
    public RenderFragment? RightContent { get; set; }

    /// <summary>
    /// This stays unassigned until the first `OnAfterRenderAsync`, so anything calling through it
    /// earlier has no map to reach.
    /// </summary>
    public IMap Map { get; set; } = null!;

    /// <summary>
    /// Filled by the element capture during render, which is why the map can only be initialised
    /// after the first render.
    /// </summary>
    private ElementReference _mapElementRef;

    /// <summary>
    /// This is set only in `OnBeforeExternalMapLoadInvoked` and gates the two parameter setters.
    /// </summary>
    protected bool IsMapLoaded { get; private set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Returning early on later renders keeps the map from being created and initialised again.
        if (!firstRender)
        {
            return;
        }

        Map = MapFactory.CreateInstance(JsRuntime);

        // The private `MapLoaded` method becomes the map's load notification, which starts the
        // post-load centring.
        Map.MapLoaded = MapLoaded;
        Map.MapIdle = OnMapIdle;
        Map.MapCenterChanged = OnMapCenterChanged;
        Map.MapClicked = OnMapClicked;
        Map.MarkerDragged = OnMarkerDragged;
        Map.MarkerClicked = OnMarkerClicked;
        Map.EditableFeatureCreated = OnEditableFeatureCreated;
        Map.EditableFeatureUpdated = OnEditableFeatureUpdated;
        Map.EditableFeatureSelectionChanged = OnEditableFeatureSelectionChanged;
        Map.FeatureEditModeEntered = OnFeatureEditModeEntered;
        Map.MapClickedWithFeatures = OnMapClickedWithFeatures;

        // With no location and no radius, the map starts at (-30.5, 150.7) with 1,300,000 m
        // converted to a zoom level. A location without a radius still uses 1,300,000 m here,
        // unlike the post-load step, which then narrows to 1,000 m.
        var defaultLocation = DefaultLocation ?? new LocationDto(AustralasiaLat, AustralasiaLong);

        var defaultZoomMetres = DefaultZoomRadiusMetres ?? DefaultNoLocationZoomMetres;

        var zoom = GeographyUtils.ConvertRadiusToZoomLevel(
            defaultZoomMetres);

        await Map.Init(_mapElementRef, Settings.MapBoxToken, zoom, MapEnabled, DefaultDrawColor,
            new Position(defaultLocation.Latitude, defaultLocation.Longitude), ShowControls);
    }

    public async Task SetMapCenterAndZoomToBounds((double maxLongitude, double minLongitude, double maxLatitude, double minLatitude) bounds)
    {
        // The bounds tuple is ordered max longitude, min longitude, max latitude, min latitude,
        // and is converted into the array form the map fits to.
        var workBounds = MapUtils.ConvertBoundsToMapBoundsArray(bounds);
        await Map.FitMapToBounds(workBounds);
    }

    internal async Task Resize()
    {
        await Map.Resize();
    }

    internal async Task<IJSObjectReference> ShowPopup(double lat, double lng, string html)
    {
        return await Map.ShowPopup(lat, lng, html);
    }

    internal async Task AddOutlineFeatureLayer(FeatureCollection featureCollection, FeatureLayerId layerId, List<object>? lineOpacityExpression = null)
    {
        // The data source is added before the layer that references its id.
        await Map.AddDataSource(featureCollection, layerId.DataSourceId);
        await Map.AddOutlineOnlyLayer(layerId.OutlineLayerId, layerId.DataSourceId, lineOpacityExpression);
    }

    
    internal async Task AddFeatureLayer(FeatureCollection featureCollection, FeatureLayerId layerId, string color, int lineWidth = 1, List<object>? fillOpacityExpression = null, List<object>? outlineOpacityExpression = null)
    {
        await Map.AddDataSource(featureCollection, layerId.DataSourceId);
        await Map.AddFeatureWithOutlineLayers(layerId.FillLayerId, layerId.OutlineLayerId, layerId.DataSourceId, color, lineWidth, fillOpacityExpression, outlineOpacityExpression);
    }

    internal async Task AddSelectableFeatureLayer(FeatureCollection dataSource, FeatureLayerId layerId, string color, string activeColor)
    {
        await Map.AddDataSource(dataSource, layerId.DataSourceId);
        await Map.AddFeatureWithOutlineLayers(layerId.FillLayerId, layerId.OutlineLayerId, layerId.DataSourceId, color);
        // The filter layers start with a filter built from an empty list of feature ids.
        // `UpdateFeatureFilter` later replaces the filter on both of them together.
        await Map.AddFeatureFilterLayers(layerId.FilterFillLayerId, layerId.FilterOutlineLayerId, layerId.DataSourceId, InteropWrappers.Mapbox.MapboxFilters.FeatureIds(new List<string>()), activeColor);
    }

    internal async Task RemoveFeatureLayers(FeatureLayerId layerId)
    {
        // All four layers are removed before their shared data source, because Mapbox does not
        // allow removing a source that layers still use.
        await Map.RemoveLayer(layerId.FillLayerId);
        await Map.RemoveLayer(layerId.OutlineLayerId);
        await Map.RemoveLayer(layerId.FilterFillLayerId);
        await Map.RemoveLayer(layerId.FilterOutlineLayerId);
        await Map.RemoveDataSource(layerId.DataSourceId);
    }

    internal async Task UpdateFeatureFilter(FeatureLayerId layerId, List<object> mapFilter)
    {
        await Map.UpdateFilter(layerId.FilterFillLayerId, mapFilter);
        await Map.UpdateFilter(layerId.FilterOutlineLayerId, mapFilter);
    }

    /// <summary>
    /// The subclass hook runs first, so `IsMapLoaded` is true and the view is positioned before the
    /// parent's `OnMapLoaded` handler runs.
    /// </summary>
    private async void MapLoaded()
    {
        await OnBeforeExternalMapLoadInvoked();
        await OnMapLoaded.InvokeAsync();
    }

    /// <summary>
    /// Overrides must call the base method, since only this method sets `IsMapLoaded` and applies
    /// the start position.
    /// </summary>
    protected virtual async Task OnBeforeExternalMapLoadInvoked()
    {
        IsMapLoaded = true;
        await SetMapCenterToStartPosition();
    }

    private async Task SetMapCenterToStartPosition()
    {
        var defaultLocation = DefaultLocation ?? new LocationDto(AustralasiaLat, AustralasiaLong);
        await SetMapCenter(defaultLocation.Latitude, defaultLocation.Longitude);

        // An explicit radius always wins. Otherwise the radius is 1,000 m around a supplied
        // location, or 1,300,000 m around the fallback centre.
        double zoom = DefaultZoomRadiusMetres 
                      ?? (DefaultLocation == null 
                          ? DefaultNoLocationZoomMetres 
                          : DefaultUserLocationZoomRadiusMetres);

        await Map.SetZoom(GeographyUtils.ConvertRadiusToZoomLevel(zoom));
    }

    protected async Task SetMapCenter(double lat, double lng)
    {
        await Map.SetMapCenter(lat, lng);
        // The parent is told about every centre change made through here, including the start-up
        // centring and centring driven by the setter.
        OnMapCenterChanged?.Invoke(lat, lng);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "map-container");
        // The map stylesheet link is emitted with the component's own markup.
        builder.AddMarkupContent(2, "<link href=\"_content/Brirobex.WebBlazor.Components/bundles/baseMap.css\" rel=\"stylesheet\">");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "left-content");
        builder.AddContent(5, LeftContent);
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "right-content");
        builder.AddContent(8, RightContent);
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "map-expand-container");
        builder.OpenElement(11, "div");
        // A null `Class` simply leaves a trailing space after "map-expand".
        builder.AddAttribute(12, "class", "map-expand " + Class);
        // The captured reference is the element handed to `Map.Init` in `OnAfterRenderAsync`.
        builder.AddElementReferenceCapture(13, element => _mapElementRef = element);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
