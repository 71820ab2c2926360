/*
 * Shows a property's risks on a PropertyMap as marker pins or as polygon boundaries in one shared
 * feature layer, and lets the user select a risk by clicking it. In editing mode it also lets the
 * user place, drag and remove pins or draw a boundary for EditingRisk. BuildRenderTree routes
 * every map callback to a handler, and each handler branches on _isInEditingMode. Nothing is drawn
 * until OnMapLoaded sets _mapLoaded, after which DrawRisksIfReady redraws everything and applies
 * SelectedRisk. StartEditing must run after EditingRisk is set and _mapRef has been captured, and
 * StopEditing redraws all risks.
 */
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Geography;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.Models.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Utils;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Maps;

public class RiskMap : ComponentBase
{
    /// <summary>
    /// CSS class given to AddMarker for every risk pin, whether or not it is selected or draggable.
    /// </summary>
    private const string RiskPinClass = "risk-pin";

    /// <summary>
    /// The boundaries of all polygon risks share this one layer id, so RedrawRiskBoundaries and
    /// StartEditing remove and rebuild the whole layer at once.
    /// </summary>
    private readonly FeatureLayerId _riskFeatureLayerId = new("risk_features");
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it is null before the first render,
    /// and every map call assumes a render has happened.
    /// </summary>
    private PropertyMap _mapRef;
    /// <summary>
    /// While true, the next map click in editing mode places a pin and marker clicks are ignored;
    /// it also adds a CSS class to the map.
    /// </summary>
    private bool _isPlacingMarker;
    /// <summary>
    /// While true, HandleEditingMapClick neither places pins nor asks to stop editing, so clicks
    /// that add polygon vertices are not handled as ordinary clicks.
    /// </summary>
    private bool _isDrawingBoundary;
    private bool _isInEditingMode;
    /// <summary>
    /// The pin of EditingRisk that is currently shown with selected styling, tested with HasValue;
    /// RemoveSelectedPin acts on it.
    /// </summary>
    private MapObjectModel? _selectedPoint;
    /// <summary>
    /// Time the last polygon was completed. Map clicks within one second of it are not treated as a
    /// request to stop editing.
    /// </summary>
    private DateTime _finishedDrawing = DateTime.UtcNow;
    
    private List<BaseRiskModel> _risks = [];
    [Parameter]
    public bool Interactive { get; set; } = true;

    /// <summary>
    /// The risk whose pins and boundary currently have selected styling. SetActiveRisk compares it
    /// by reference, so an unchanged selection is not restyled again.
    /// </summary>
    private BaseRiskModel? _activeRisk;
    /// <summary>
    /// Set only in OnMapLoaded. Drawing through DrawRisksIfReady, SetActiveRisk and RiskRemoved
    /// returns early until then.
    /// </summary>
    private bool _mapLoaded;
    /// <summary>
    /// Set from the property geofence in OnParametersSetAsync and used as the reference size when
    /// fitting the map to a risk. It keeps its previous value when the geofence has no features.
    /// </summary>
    private BoundingBox _propertyBoundingBox;
    private BaseRiskModel? _selectedRisk;

    #region Inject properties
    [Inject] private NavigationManager NavigationManager { get; set; }
    #endregion

    #region Parameter Properties
    [Parameter]
    public RiskModel? EditingRisk { get; set; }

    [Parameter]
    public EventCallback RequestStartEdit { get; set; }

    [Parameter]
    public EventCallback RequestStopEdit { get; set; }
    #endregion

    /// <summary>
    /// Sequence numbers are fixed per position, as Blazor's diffing requires. The Class string is
    /// built from the mode flags, so a re-render after a flag change updates the map's CSS.
    /// OnMarkerDragged is passed as a plain Func rather than an EventCallback, so Blazor does not
    /// re-render this component after it, and the handler calls StateHasChanged itself.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h100 w100");
        builder.OpenComponent<PropertyMap>(2);
        builder.AddComponentParameter(3, "PropertyLocationDto", Property);
        builder.AddComponentParameter(4, "OnMapLoaded", EventCallback.Factory.Create(this, OnMapLoaded));
        builder.AddComponentParameter(5, "OnMarkerClicked", EventCallback.Factory.Create<string>(this, MarkerClicked));
        builder.AddComponentParameter(6, "OnMapClickedWithFeatures", EventCallback.Factory.Create<(double, double, List<string>)>(this, OnMapClicked));
        builder.AddComponentParameter(7, "OnMapIdle", EventCallback.Factory.Create(this, MapIdle));
        builder.AddComponentParameter(8, "OnEditableFeatureCreated", EventCallback.Factory.Create<Feature>(this, OnFinishedDrawingBoundary));
        builder.AddComponentParameter(9, "OnEditableFeatureUpdated", EventCallback.Factory.Create<Feature>(this, OnUpdatedBoundary));
        builder.AddComponentParameter(10, "OnMarkerDragged", (Func<double, double, string, Task>)OnMarkerDragged);
        builder.AddComponentParameter(11, "OnEditableFeatureSelectionChanged", EventCallback.Factory.Create<Feature>(this, OnEditableFeatureSelectionChanged));
        builder.AddComponentParameter(12, "Class", "map-wrap " + (_isPlacingMarker ? "is-placing-marker" : "") + " " + (_isDrawingBoundary ? "is-drawing-boundary" : ""));
        builder.AddComponentParameter(13, "DefaultDrawColor", "#FFA500");
        builder.AddComponentParameter(14, "MapEnabled", Interactive);
        builder.AddAttribute(15, "LeftContent", (RenderFragment)RenderLeftContent);
        builder.AddComponentReferenceCapture(16, value => _mapRef = (PropertyMap)value);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Draw controls appear only while a risk is selected and editing is on. A risk holds one kind
    /// of location, so pins disable boundary drawing and a polygon disables adding pins. For
    /// example, a Polygon location sets AddPinDisabled to true and DrawBoundaryDisabled to false.
    /// </summary>
    private void RenderLeftContent(RenderTreeBuilder builder)
    {
        if (SelectedRisk != null && _isInEditingMode)
        {
            builder.OpenComponent<MapDrawControls>(0);
            builder.AddComponentParameter(1, "OnAddPinClicked", EventCallback.Factory.Create(this, StartPlaceMarkerMode));
            builder.AddComponentParameter(2, "OnRemovePinClicked", EventCallback.Factory.Create(this, RemoveSelectedPin));
            builder.AddComponentParameter(3, "OnDrawBoundaryClicked", EventCallback.Factory.Create(this, StartDrawBoundaryMode));
            builder.AddComponentParameter(4, "OnClearClicked", EventCallback.Factory.Create(this, ClearRiskLocationAndCancelCurrentDrawing));
            builder.AddComponentParameter(5, "IsPlacingPin", _isPlacingMarker);
            builder.AddComponentParameter(6, "IsDrawingBoundary", _isDrawingBoundary);
            builder.AddComponentParameter(7, "OnCancelClicked", EventCallback.Factory.Create(this, OnCancelClicked));
            builder.AddComponentParameter(8, "OnSaveClicked", EventCallback.Factory.Create(this, OnSaveClicked));
            builder.AddComponentParameter(9, "IsPinSelected", _selectedPoint.HasValue);
            builder.AddComponentParameter(10, "AddPinDisabled", EditingRisk?.Location.Type == RiskLocationType.Polygon);
            builder.AddComponentParameter(11, "DrawBoundaryDisabled", EditingRisk?.Location.Type == RiskLocationType.Multipoint);
            builder.AddComponentParameter(12, "ShowSaveAndCancelControls", ShowSaveAndCancelControls);
            builder.AddComponentParameter(13, "Loading", Loading);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Clears every marker and the shared boundary layer, then draws only EditingRisk. Pins are
    /// drawn draggable and unselected; a polygon becomes an orange editable feature and is opened
    /// for editing. EditingRisk must not be null. _isInEditingMode is set only after drawing, and
    /// from then on the SelectedRisk setter ignores changes.
    /// </summary>
    public async Task StartEditing()
    {
        await _mapRef.Map.RemoveAllMarkers();
        await _mapRef.RemoveFeatureLayers(_riskFeatureLayerId);
        
        switch (EditingRisk!.Location.Type)
        {
            case RiskLocationType.Multipoint:
                await RedrawRiskPins(EditingRisk, false, true);
                break;
            case RiskLocationType.Polygon:
                var feature = EditingRisk.Location.First;
                await ((IMapWithEditableFeatures)_mapRef.Map).AddEditableFeature(feature.Geometry, feature.Id, GeoJsonUtils.Properties.Color("#FFA500"));
                await _mapRef.Map.EditFeature(feature.Id);
                break;
        }

        _isInEditingMode = true;
        // Marshals the re-render onto the renderer's context, because this public method can be
        // called from outside it; the re-render shows the draw controls.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// RedrawRisks removes the editable features and markers left by editing and redraws every risk
    /// in Risks. _isInEditingMode is cleared only afterwards, so SelectedRisk stays locked during
    /// the redraw.
    /// </summary>
    public async Task StopEditing()
    {
        _isPlacingMarker = false;
        _isDrawingBoundary = false;
        _selectedPoint = null;

        await _mapRef.Map.DeselectAllEditableFeatures();
        await RedrawRisks();
        
        _isInEditingMode = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// When no location has this id, point is null, and SelectPoint then only deselects the current
    /// pin.
    /// </summary>
    private async Task HandleEditingMarkerClick(string markerId)
    {
        if (_isPlacingMarker) return;
        var point = EditingRisk!.Location.Locations.FirstOrDefault(l => l.Id == markerId);
        await SelectPoint(point);
    }

    /// <summary>
    /// Redraws the previously selected pin with unselected styling before drawing the new one with
    /// selected styling. Both are drawn draggable because this path is used only while editing.
    /// </summary>
    private async Task SelectPoint(MapObjectModel? toSelect)
    {
        if (_selectedPoint.HasValue)
        {
            await RedrawRiskPin(EditingRisk, _selectedPoint.Value, false, true);
        }

        _selectedPoint = toSelect;

        if (_selectedPoint.HasValue)
        {
            await RedrawRiskPin(EditingRisk, _selectedPoint.Value, true, true);
        }
    }

    /// <summary>
    /// Only one action runs per click, in priority order: deselect a selected pin, else place a
    /// pin, else ask the parent to stop editing. For example, a click 0.4 s after a polygon was
    /// finished is ignored, while one 1.5 s after raises RequestStopEdit.
    /// </summary>
    private async Task HandleEditingMapClick(double latitude, double longitude)
    {
        if (_selectedPoint.HasValue)
        {
            await SelectPoint(null);
        }
        else if (_isPlacingMarker)
        {
            await PlaceRiskMarker(latitude, longitude);
            _isPlacingMarker = false;
        }
        else if (!_isDrawingBoundary)
        {
            // Need this time stuff to stop the map click handler
            // happening along with on finished drawing polygon
            if (DateTime.UtcNow - _finishedDrawing >= TimeSpan.FromSeconds(1))
            {
                await RequestStopEdit.InvokeAsync();
            }
        }
    }

    /// <summary>
    /// Removes editable features from the map only; EditingRisk.Location is not changed until a pin
    /// is placed, and AddNewPointToEditingRisk then replaces any non-multipoint location.
    /// </summary>
    private async Task StartPlaceMarkerMode()
    {
        _isDrawingBoundary = false;
        await _mapRef.Map.RemoveAllEditableFeatures();
        
        _isPlacingMarker = true;
    }

    /// <summary>
    /// Updates the model first, then draws the new pin draggable and unselected, re-renders so the
    /// controls leave placing mode, and finally notifies the parent.
    /// </summary>
    private async Task PlaceRiskMarker(double latitude, double longitude)
    {
        var newPoint = AddNewPointToEditingRisk(latitude, longitude);
        await RedrawRiskPin(EditingRisk, newPoint, false, true);
            
        _isPlacingMarker = false;
        await InvokeAsync(StateHasChanged);
            
        await LocationEdited.InvokeAsync();
    }

    /// <summary>
    /// The marker and the model location are removed by the same id. When no locations remain,
    /// Location is replaced by a model built from null geometry.
    /// </summary>
    private async Task RemoveSelectedPin()
    {
        await _mapRef.Map.RemoveMarker(_selectedPoint?.Id);
        EditingRisk.Location.RemoveLocationsWithId(_selectedPoint?.Id);
        
        if (!EditingRisk.Location.Locations.Any())
        {
            EditingRisk.Location = new RiskLocationModel(null);
        }
        
        _selectedPoint = null;
        await LocationEdited.InvokeAsync();
    }

    /// <summary>
    /// Clearing first means a new boundary replaces any existing pins or polygon instead of being
    /// added to them.
    /// </summary>
    private async Task StartDrawBoundaryMode()
    {
        await ClearRiskLocationAndCancelCurrentDrawing();
        
        _isDrawingBoundary = true;
        await _mapRef.Map.StartDrawingPolygon();
    }

    /// <summary>
    /// Removes all markers, not just this risk's; while editing, StartEditing has already removed
    /// the others.
    /// </summary>
    private async Task ClearRiskLocationAndCancelCurrentDrawing()
    {
        _isDrawingBoundary = false;
        _isPlacingMarker = false;
        _selectedPoint = null;
            
        await ClearEditMarkersAndFeatures();
        EditingRisk.Location = new RiskLocationModel(null);
        await LocationEdited.InvokeAsync();
    }
    
    private async Task ClearEditMarkersAndFeatures()
    {
        await _mapRef.Map.RemoveAllEditableFeatures();
        await _mapRef.Map.RemoveAllMarkers();
    }

    /// <summary>
    /// Records the completion time for the one-second click guard in HandleEditingMapClick and
    /// recolours the finished feature to the draw colour.
    /// </summary>
    private async Task OnFinishedDrawingBoundary(Feature feature)
    {
        EditingRisk.Location = new RiskLocationModel(feature.Geometry);
        _isDrawingBoundary = false;
        _finishedDrawing = DateTime.UtcNow;
        await InvokeAsync(StateHasChanged);

        await ((IMapWithEditableFeatures)_mapRef.Map).SetEditableFeatureProperty(feature.Id, GeoJsonUtils.Properties.Color("#FFA500"));

        await LocationEdited.InvokeAsync();
    }

    /// <summary>
    /// Each edit of the polygon replaces the whole location with the feature's current geometry;
    /// LocationEdited is started without awaiting it.
    /// </summary>
    private void OnUpdatedBoundary(Feature feature)
    {
        EditingRisk.Location = new RiskLocationModel(feature.Geometry);
        LocationEdited.InvokeAsync();
    }

    /// <summary>
    /// A drag is handled as a removal followed by an add. The old id leaves both map and model, and
    /// the dropped position is stored as a new point and drawn unselected and draggable.
    /// </summary>
    private async Task OnMarkerDragged(double latitude, double longitude, string id)
    {
        _selectedPoint = null;
        await _mapRef.Map.RemoveMarker(id);
        EditingRisk.Location.RemoveLocationsWithId(id);
        
        var newPoint = AddNewPointToEditingRisk(latitude, longitude);
        await RedrawRiskPin(EditingRisk, newPoint, false, true);
        
        _isPlacingMarker = false;
        await InvokeAsync(StateHasChanged);
            
        await LocationEdited.InvokeAsync();
    }

    /// <summary>
    /// A non-multipoint location, such as a polygon or an empty one, is replaced by a single-point
    /// location; a multipoint location gets the point appended. For example, the first pin on an
    /// empty risk creates the location, and a second pin is added to it.
    /// </summary>
    private MapObjectModel AddNewPointToEditingRisk(double latitude, double longitude)
    {
        MapObjectModel addedPoint;
        
        if (EditingRisk.Location.Type != RiskLocationType.Multipoint)
        {
            EditingRisk.Location = new RiskLocationModel(latitude, longitude);
            addedPoint = EditingRisk.Location.First;
        }
        else
        {
            addedPoint = EditingRisk.Location.AddPoint(latitude, longitude);
        }

        return addedPoint;
    }

    /// <summary>
    /// Re-enters vertex editing on whichever editable feature the map reports as selected.
    /// </summary>
    private async Task OnEditableFeatureSelectionChanged(Feature feature)
    {
        await _mapRef.Map.EditFeature(feature.Id);
    }

    #region Parameter Properties
    
    [Parameter]
    public PropertyLocationDto Property { get; set; }

    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public bool ShouldMoveInstantly { get; set; }
    
    /// <summary>
    /// Assigning a list whose elements are equal in order does nothing. Otherwise the redraw is
    /// started on a background task without waiting for it; DrawRisksIfReady returns early if the
    /// map is not loaded, and OnMapLoaded draws later.
    /// </summary>
    [Parameter]
    public List<BaseRiskModel> Risks
    {
        get => _risks;
        set
        {
            if (_risks.SequenceEqual(value))
                return;
            _risks = value;

            Task.Run(async () => { await DrawRisksIfReady(); });
        }
    }

    /// <summary>
    /// Changes are ignored while editing, so the highlighted risk cannot switch under the draw
    /// controls. Restyling runs on a background task, and SelectedRiskChanged is raised without
    /// awaiting it, which keeps a parent two-way binding in sync when this component changes the
    /// value itself.
    /// </summary>
    [Parameter]
    public BaseRiskModel? SelectedRisk
    {
        get => _selectedRisk;
        set
        {
            if (_selectedRisk == value || _isInEditingMode)
                return;

            _selectedRisk = value;
            Task.Run(async () => { await SetActiveRisk(_selectedRisk); });
            SelectedRiskChanged.InvokeAsync(value);
        }
    }

    [Parameter]
    public EventCallback<BaseRiskModel?> SelectedRiskChanged { get; set; }

    [Parameter]
    public EventCallback OnMapIdle { get; set; }

    [Parameter]
    public EventCallback OnMapLoad { get; set; }

    [Parameter]
    public EventCallback FinishedInitialDraw { get; set; }

    [Parameter]
    public EventCallback LocationEdited { get; set; }

    [Parameter]
    public EventCallback OnSaveClicked { get; set; }

    [Parameter]
    public EventCallback OnCancelClicked { get; set; }

    [Parameter]
    public bool ShowSaveAndCancelControls { get; set; }
    
    [Parameter]
    public bool Loading { get; set; }

    /// <summary>
    /// The bounding box is recomputed on every parameter update, but only when the geofence has
    /// features.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        if (Property?.GeoFence?.Features != null)
        {
            _propertyBoundingBox = BoundingBox.FromGeometries(Property.GeoFence.Features.Select(f => f.Geometry));
        }
    }
    #endregion

    #region Methods

    public async Task Resize()
    {
        await _mapRef.Resize();
    }

    public async Task SetMapCenterToProperty()
    {
        await _mapRef.SetMapCenterAndZoomToProperty();
    }

    /// <summary>
    /// Works on a copy of the property box, so padding and re-centring never change the field. A
    /// risk larger than the property is fitted with 0.3 padding. Otherwise a property-sized box
    /// with 0.2 padding is moved to the risk's centre, so a small pin inside the property keeps the
    /// property zoom and is centred on the pin.
    /// </summary>
    internal async Task SetMapBoundsToRiskLocationsIfLargerThanProperty(BaseRiskModel risk)
    {
        if (!Risks.Contains(risk) || risk is null)
            return;

        var boundingBoxToUse = new BoundingBox(_propertyBoundingBox.Min, _propertyBoundingBox.Max);
        var riskFeature = risk.Location.ToFeature();

        if (riskFeature is null)
        {
            // Not sure how it would end up here, because this should only get called for existing risks
            boundingBoxToUse.Pad(0.2);
            var points = MapUtils.ConvertBoundingBoxToMapBoundsArray(boundingBoxToUse);
            
            await _mapRef.Map.FitMapToBounds(points);
        }
        else
        {
            var riskBbox = BoundingBox.FromGeometries(new [] { riskFeature.Geometry });

            if (riskBbox.Radius > boundingBoxToUse.Radius)
            {
                riskBbox.Pad(0.3);
                var points = MapUtils.ConvertBoundingBoxToMapBoundsArray(riskBbox);
                await _mapRef.Map.FitMapToBounds(points);
            }
            else
            {
                boundingBoxToUse.Pad(0.2);
                boundingBoxToUse.Center = risk.Location.CenterPosition();
                var points = MapUtils.ConvertBoundingBoxToMapBoundsArray(boundingBoxToUse);
                await _mapRef.Map.FitMapToBounds(points);
            }
        }
    }

    /// <summary>
    /// Only the risk's pin markers are removed here. Boundaries are rebuilt from Risks, so a
    /// polygon disappears only if the risk is no longer in Risks. Clearing _activeRisk first stops
    /// a later SetActiveRisk from redrawing the removed risk's pins.
    /// </summary>
    public async Task RiskRemoved(BaseRiskModel risk)
    {
        if (!_mapLoaded)
            return;

        if (_activeRisk == risk)
            _activeRisk = null;

        foreach (var location in risk.Location.Locations)
        {
            await _mapRef.Map.RemoveMarker(location.Id);
        }
        await RedrawRiskBoundaries();
    }

    /// <summary>
    /// The parent is notified only after the first full draw has completed.
    /// </summary>
    private async Task OnMapLoaded()
    {
        _mapLoaded = true;
        await DrawRisksIfReady();

        await OnMapLoad.InvokeAsync();
    }

    /// <summary>
    /// RedrawRisks already gives the selected risk's pins selected styling. SetActiveRisk then
    /// moves the camera only when the selection differs from _activeRisk. FinishedInitialDraw is
    /// raised after every completed draw, including those triggered by a Risks change.
    /// </summary>
    private async Task DrawRisksIfReady()
    {
        if (!_mapLoaded)
            return;

        await RedrawRisks();

        // We should only set the active risk once because we pass it in as a param
        // it will start itself as active
        await SetActiveRisk(SelectedRisk);

        await FinishedInitialDraw.InvokeAsync();
    }

    /// <summary>
    /// A full redraw: it clears every marker and editable feature, then draws each risk's pins with
    /// selected styling when the risk is the same instance as SelectedRisk, and finally rebuilds
    /// the boundary layer.
    /// </summary>
    private async Task RedrawRisks()
    {
        await _mapRef.Map.RemoveAllMarkers();
        await _mapRef.Map.RemoveAllEditableFeatures();

        foreach (var risk in Risks)
        {
            await RedrawRiskPins(risk, ReferenceEquals(risk, SelectedRisk));
        }

        await RedrawRiskBoundaries();
    }

    private async Task RedrawRiskPins(BaseRiskModel risk, bool selected = false, bool draggable = false)
    {
        foreach (var riskMapObject in risk.Location.Locations)
        {
            await RedrawRiskPin(risk, riskMapObject, selected, draggable);
        }
    }

    /// <summary>
    /// Selected pins use the risk's UnreadMarkerPath image, and all others use ReadMarkerPath.
    /// </summary>
    private async Task RedrawRiskPin(BaseRiskModel risk, MapObjectModel mapObject, bool selected = false, bool draggable = false)
    {
        await ((IBaseMap)_mapRef.Map).AddMarker(mapObject.Position, mapObject.Id, RiskPinClass, (selected? risk.UnreadMarkerPath : risk.ReadMarkerPath), draggable);
    }

    /// <summary>
    /// Only polygon risks contribute, one feature each, built from their first location. Each
    /// feature carries its id as a property, so the ids reported by map clicks match
    /// Location.First.Id in HandleViewingMapClick.
    /// </summary>
    private async Task RedrawRiskBoundaries()
    {
        await _mapRef.RemoveFeatureLayers(_riskFeatureLayerId);
        
        var riskFeatures = Risks
            .Where(r => r.Location.Type == RiskLocationType.Polygon)
            .Select(r => r.Location.First)
            .Select(l => new Feature(
                    l.Geometry,
                    new GeoJsonProperties(GeoJsonUtils.Properties.Id(l.Id)),
                    l.Id))
            .ToList();

        await _mapRef.AddSelectableFeatureLayer(new FeatureCollection(riskFeatures), _riskFeatureLayerId, "#FFCC00", "#FFA500");

        if (SelectedRisk != null)
        {
            await SetRiskBoundaryActive(SelectedRisk);
        }
    }

    /// <summary>
    /// Returns for non-polygon risks. Otherwise it sets the layer's feature filter to the id of
    /// SelectedRisk's first location.
    /// </summary>
    private async Task SetRiskBoundaryActive(BaseRiskModel risk)
    {
        if (risk.Location.Type != RiskLocationType.Polygon)
            return;
        
        await _mapRef.UpdateFeatureFilter(_riskFeatureLayerId, MapboxFilters.FeatureIds([SelectedRisk.Location.First.Id]));
    }

    /// <summary>
    /// Outside editing mode, the clicked marker is matched to the risk that owns it. Clicking a pin
    /// of the already selected risk requests editing; any other click changes the selection and
    /// updates the URL. If no risk owns the marker, the selection becomes null and the URL is left
    /// unchanged.
    /// </summary>
    private async Task MarkerClicked(string markerId)
    {
        if (!Interactive)
            return;

        if (_isInEditingMode)
        {
            await HandleEditingMarkerClick(markerId);
        }
        else
        {
            var newRisk = Risks.FirstOrDefault(r => r.Location.Locations.Any(l => l.Id == markerId));
            if (ReferenceEquals(SelectedRisk, newRisk))
            {
                await RequestStartEdit.InvokeAsync();
                return;
            }
            
            SelectedRisk = newRisk;
            
            if (newRisk?.Id != null)
                SetUrlWithSelectedRisk(newRisk.Id.Value);
        }
    }

    private async Task OnMapClicked((double lat, double lon, List<string> featureIds) args)
    {
        if (!Interactive)
            return;

        if (_isInEditingMode)
        {
            await HandleEditingMapClick(args.lat, args.lon);
        }
        else
        {
            HandleViewingMapClick(args.lat, args.lon, args.featureIds);
        }
    }

    /// <summary>
    /// featureIds are the features under the click point; the first id that matches a risk's first
    /// location picks the risk. Clicking the selected boundary requests editing. Clicking empty
    /// space while a risk is selected deselects it and clears the URL query parameters, and
    /// clicking empty space with nothing selected does nothing.
    /// </summary>
    private void HandleViewingMapClick(double latitude, double longitude, List<string> featureIds)
    {
        var firstMatchingFeatureId = featureIds
            .FirstOrDefault(id => Risks.Any(r => r.Location.FirstOrNull?.Id == id));
        if (firstMatchingFeatureId != null)
        {
            var newRisk = Risks.FirstOrDefault(r => r.Location.FirstOrNull?.Id == firstMatchingFeatureId);
            if (newRisk != null && ReferenceEquals(newRisk, SelectedRisk))
            {
                RequestStartEdit.InvokeAsync();
                return;
            }
            if (newRisk != null && !ReferenceEquals(newRisk, SelectedRisk))
            {
                SelectedRisk = newRisk;

                if (newRisk.Id != null)
                    SetUrlWithSelectedRisk(newRisk.Id.Value);
            }
        }
        else if (SelectedRisk != null)
        {
            SelectedRisk = null;
            var url = NavigationManager.ClearQueryParams();
            NavigationManager.NavigateTo(url, forceLoad: false);
        }
    }

    /// <summary>
    /// Clears the boundary filter and restores the old active risk's pins to unselected styling
    /// before storing the new one. A null risk or one with no location stops there. Otherwise its
    /// pins are redrawn selected, its boundary is filtered in, and the camera either fits to bounds
    /// at once or flies to the risk's centre, depending on ShouldMoveInstantly.
    /// </summary>
    private async Task SetActiveRisk(BaseRiskModel? newActiveRisk)
    {
        if (!_mapLoaded || ReferenceEquals(newActiveRisk, _activeRisk))
            return;

        await _mapRef.UpdateFeatureFilter(_riskFeatureLayerId, MapboxFilters.FeatureIds([]));

        if (_activeRisk != null)
        {
            // Reset the old active risk to its old styling
            await RedrawRiskPins(_activeRisk);
        }

        _activeRisk = newActiveRisk;

        if (newActiveRisk is null || newActiveRisk.Location.Type == RiskLocationType.NoLocation)
            return;
        
        // Set the new active risk to the active styling
        await RedrawRiskPins(newActiveRisk, true);
        await SetRiskBoundaryActive(newActiveRisk);

        if (ShouldMoveInstantly)
        {
            await SetMapBoundsToRiskLocationsIfLargerThanProperty(newActiveRisk);
        }
        else
        {
            var center = newActiveRisk.Location.CenterPosition();
            await _mapRef.Map.FlyTo(center.Latitude, center.Longitude);
        }
    }

    // No need to wait for this to finish and block the map rendering loop
    private void MapIdle()
    {
        OnMapIdle.InvokeAsync();
    }

    /// <summary>
    /// forceLoad false keeps this a client-side navigation, so the page and the map are not
    /// reloaded.
    /// </summary>
    private void SetUrlWithSelectedRisk(long riskId)
    {
        NavigationManager.NavigateTo(PageUrls.Properties.Risks(PropertyId, riskId), forceLoad: false);
    }
    #endregion
}
