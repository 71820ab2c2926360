/*
 * Blazor component that drives a Mapbox map through MapboxInteropWrapper. After the first render,
 * it creates the wrapper, subscribes to its events, registers one layer manager per layer type
 * (shape, line, marker) and calls Init on the captured element. The wrapper's Loaded event creates
 * MapDrawing and completes _mapLoaded, which releases any SetLayers run waiting on it. Each
 * assignment of a different Layers list starts a SetLayers run that diffs the list against what is
 * already on the map. Interop events are forwarded to the matching EventCallback parameters
 * without awaiting. Popup methods need the first render to have happened, and drawing methods need
 * the map to have loaded.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Geography;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.Maps.Drawing;
using Brirobex.WebBlazor.Components.Maps.Layers;
using Brirobex.WebBlazor.Components.Maps.LayerManagers;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Maps;

public class MapboxMap: ComponentBase, IMapboxMap, IAsyncDisposable
{
    private ElementReference _mapElement;

    private MapboxInteropWrapper? _mapInterop;
    private MapDrawing? _mapDrawing;
    
    private MapboxShapeLayerManager? _mapboxShapeLayerManager;
    private MapboxLineLayerManager? _mapboxLineLayerManager;
    private MapboxMarkerLayerManager? _mapboxMarkerLayerManager;
    
    /// <summary>
    /// Completed once, in OnLoadedAsync, and never reset. TrySetResult there keeps a repeated
    /// Loaded event from throwing.
    /// </summary>
    private TaskCompletionSource _mapLoaded = new TaskCompletionSource();

    /// <summary>
    /// Lets only one SetLayers run change the map at a time.
    /// </summary>
    private readonly SemaphoreSlim _setLayersLock = new SemaphoreSlim(1, 1);
    
    private List<MapLayer> _layers = new List<MapLayer>();

    /// <summary>
    /// Layers the managers have actually added. This can lag behind _layers until a SetLayers run
    /// finishes.
    /// </summary>
    private List<MapLayer> _currentLayers = new List<MapLayer>();
    /// <summary>
    /// Keyed by exact runtime type, so a subclass of a registered layer type finds no manager.
    /// </summary>
    private Dictionary<Type, ILayerManager> _layerManagers = new Dictionary<Type,ILayerManager>();
    
    [Parameter]
    public List<MapLayer> Layers
    {
        get => _layers;
        set
        {
            // Compares element by element, so a parent re-rendering with the same layers does no
            // map work.
            if (_layers.SequenceEqual(value))
                return;

            _layers = value;
            // A setter cannot await, so the update is started and left to finish on its own.
            SetLayers().FireForgetSafely();
        }
    }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public bool Enabled { get; set; } = true;

    [Parameter]
    public EventCallback Loaded { get; set; }

    [Parameter]
    public EventCallback Idled { get; set; }
    
    [Parameter]
    public EventCallback<MapClickedEventArgs> MapClicked { get; set; }

    [Parameter]
    public EventCallback<MapCenterChangedEventArgs> CenterChanged { get; set; }

    [Parameter]
    public EventCallback<MapMarkerClickedEventArgs> MarkerClicked { get; set; }

    [Parameter]
    public EventCallback<MapMarkerDraggedEventArgs> MarkerDragged { get; set; }

    [Inject]
    private ISettings Settings { get; set; } = null!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mapbox-map " + Class);
        builder.AddMarkupContent(3, "<link href=\"_content/Brirobex.WebBlazor.Components/bundles/baseMap.css\" rel=\"stylesheet\">\r\n    ");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "mapbox-map-element");
        builder.AddElementReferenceCapture(7, value => _mapElement = value);
        builder.CloseElement();
        builder.CloseElement();
    }

    public async Task MoveToBoundingBox(BoundingBox boundingBox)
    {
        await _mapInterop!.MoveToBoundingBox(boundingBox);
    }
    
    public async Task<DrawingResult> DrawPolygon()
    {
        return await _mapDrawing!.DrawPolygon();
    }

    public async Task<DrawingResult> DrawLine()
    {
        return await _mapDrawing!.DrawLine();
    }

    public async Task<DrawingResult> EditFeature(Feature feature)
    {
        return await _mapDrawing!.EditFeature(feature);
    }
    
    public async Task CompleteDrawing()
    {
        await _mapDrawing!.CompleteDrawing();
    }

    public async Task CancelDrawing()
    {
        await _mapDrawing!.CancelDrawing();
    }

    public async Task AddPopup(IPosition position, string html)
    {
        await _mapInterop!.AddPopup(position, html);
    }
    
    public async Task RemoveAllPopups()
    {
        await _mapInterop!.RemoveAllPopups();
    }

    public async ValueTask DisposeAsync()
    {
        // _mapInterop is null if the component never got its first render, so there is nothing to
        // dispose.
        if (_mapInterop != null)
        {
            await _mapInterop.DisposeAsync();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // The element reference is only usable after rendering, and the wrapper and managers must
        // be created just once.
        if (!firstRender)
            return;

        _mapInterop = new MapboxInteropWrapper(JsRuntime);
        _mapInterop.Loaded += OnLoaded;
        _mapInterop.Idled += OnIdled;
        _mapInterop.MapClicked += OnMapClicked;
        _mapInterop.CenterChanged += OnCenterChanged;
        _mapInterop.MarkerClicked += OnMarkerClicked;
        _mapInterop.MarkerDragged += OnMarkerDragged;

        _mapboxShapeLayerManager = new MapboxShapeLayerManager(_mapInterop);
        _mapboxLineLayerManager = new MapboxLineLayerManager(_mapInterop);
        _mapboxMarkerLayerManager = new MapboxMarkerLayerManager(_mapInterop);

        _layerManagers[typeof(ShapeMapLayer)] = _mapboxShapeLayerManager;
        _layerManagers[typeof(LineMapLayer)] = _mapboxLineLayerManager;
        _layerManagers[typeof(MarkerMapLayer)] = _mapboxMarkerLayerManager;
        
        // Enabled is read only here, so later changes to the parameter do not reach the map.
        await _mapInterop.Init(_mapElement, Settings, 1, enabled: Enabled);
    }

    /// <summary>
    /// Runs queue on the lock after the map has loaded. Each run recomputes its diff from Layers at
    /// the time it gets the lock, so a later run may find nothing left to do.
    /// </summary>
    private async Task SetLayers()
    {
        // Ensure the map is loaded before attemtping to add/remove layers
        await _mapLoaded.Task;

        await _setLayersLock.WaitAsync();
        try
        {
            // Except uses default equality and drops duplicates. Example: current [A, B] and
            // Layers [B, C] give add [C] and remove [A]. Additions run before removals.
            var layersToAdd = Layers.Except(_currentLayers).ToList();
            var layersToRemove = _currentLayers.Except(Layers).ToList();

            foreach (MapLayer layer in layersToAdd)
            {
                // If this throws, layers already added in this run stay in _currentLayers. The
                // finally block still releases the lock.
                if (!_layerManagers.TryGetValue(layer.GetType(), out var manager))
                    throw new KeyNotFoundException("Manager for type must exist");

                await manager.AddLayer(layer);
                _currentLayers.Add(layer);
            }

            foreach (MapLayer layer in layersToRemove)
            {
                if (!_layerManagers.TryGetValue(layer.GetType(), out var manager))
                    throw new KeyNotFoundException("Manager for type must exist");

                await manager.RemoveLayer(layer);
                _currentLayers.Remove(layer);
            }
        }
        finally
        {
            _setLayersLock.Release();
        }
    }
    
    private void OnLoaded(object? sender, EventArgs e)
    {
        OnLoadedAsync().FireForgetSafely();
    }

    private async Task OnLoadedAsync()
    {
        // _mapDrawing is only set here, so OnMapClicked and the drawing methods depend on Loaded
        // having fired first.
        _mapDrawing = new MapDrawing(_mapInterop!);
        _mapLoaded.TrySetResult();
        await Loaded.InvokeAsync();
    }
    
    private void OnIdled(object? sender, EventArgs e)
    {
        Idled.InvokeAsync().FireForgetSafely();
    }
    
    private void OnMapClicked(object? sender, MapClickedEventArgs e)
    {
        // Clicks that belong to an in-progress drawing are not passed on to MapClicked.
        if (_mapDrawing!.IsDrawing)
            return;
        
        MapClicked.InvokeAsync(e).FireForgetSafely();
    }
    
    private void OnCenterChanged(object? sender, MapCenterChangedEventArgs e)
    {
        CenterChanged.InvokeAsync(e).FireForgetSafely();
    }

    private void OnMarkerClicked(object? sender, MapMarkerClickedEventArgs e)
    {
        MarkerClicked.InvokeAsync(e).FireForgetSafely();
    }
    
    private void OnMarkerDragged(object? sender, MapMarkerDraggedEventArgs e)
    {
        MarkerDragged.InvokeAsync(e).FireForgetSafely();
    }
}
