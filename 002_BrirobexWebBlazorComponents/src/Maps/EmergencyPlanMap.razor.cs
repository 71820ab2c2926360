/*
 * Wraps a PropertyMap so that a property's emergency locations can be shown and, when editing
 * controls are on, placed, selected, retyped, dragged and cleared. Setting EmergencyPlan builds a
 * separate working list, and all editing happens on that list. Finish writes the list back to the
 * plan; Cancel throws it away. Nothing is drawn until the inner map reports it has loaded. Adding,
 * dragging or retyping a marker clears every map marker and redraws them all from the working
 * list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using MudBlazor;
using BriroBex.Portable.Common.Utils.Extensions;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Properties;
using BriroBex.Portable.Common.Utils;

namespace Brirobex.WebBlazor.Components.Maps;

public class EmergencyPlanMap : ComponentBase
{
    [Parameter]
    public PropertyLocationDto Property { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public bool HasEditingControls { get; set; }

    [Parameter]
    public EventCallback OnMapLoad { get; set; }

    [Parameter]
    public EventCallback LocationEdited { get; set; }

    [Parameter]
    public EventCallback FinishClicked { get; set; }

    [Parameter]
    public EventCallback CancelClicked { get; set; }

    [Parameter]
    public EmergencyPlanModel EmergencyPlan
    {
        get => _emergencyPlan;

        set
        {
            _emergencyPlan = value;
            // The working list is a new list holding Copy() of each location, so edits stay out of
            // the plan's own list until OnFinishClicked assigns it back. A null plan would throw
            // here.
            _emergencyLocations = value.EmergencyLocations.Select(loc => loc.Copy()).ToList();

            // This call is not awaited. DrawEmergenciesIfReady does nothing before the map has
            // loaded, so a plan set early is drawn later by OnMapLoaded.
            _ = InvokeAsync(async () =>
            {
                await DrawEmergenciesIfReady();
            });
        }
    }

    [Inject] private ISnackbar Snackbar { get; set; }

    private const string EmergencyPinClass = "emergency-location-pin";
    private const string EmergencyPinFullMapClass = "emergency-location-pin full-map-pin";

    private EmergencyPlanModel _emergencyPlan;

    private List<EmergencyLocationModel> _emergencyLocations = new();

    private EmergencyLocationModel _activeLocation;

    private EmergencyLocationType _activeLocationType;

    /// <summary>
    /// Changing the type while a marker is selected by the user retypes that marker through
    /// EditMarkerType, which stores the new type only if the helicopter check passes. Otherwise the
    /// type is just stored. _activeLocation always moves to the working location of the new type,
    /// or null if there is none yet.
    /// </summary>
    private EmergencyLocationType ActiveLocationType
    {
        get => _activeLocationType;

        set
        {
            _activeLocation = _emergencyLocations.Find(loc => loc.Type == value);

            if (!string.IsNullOrWhiteSpace(_selectedMarkerId) && !_selectingMarker)
            {
                EditMarkerType(_activeLocationType, value).FireForgetSafely();
            }
            else
            {
                _activeLocationType = value;
            }
        }
    }

    private PropertyMap _mapRef;

    private bool _mapLoaded;

    private string _selectedMarkerId;

    /// <summary>
    /// True only while OnMarkerClicked sets ActiveLocationType, so that selecting a marker shows
    /// its type in the controls instead of retyping it.
    /// </summary>
    private bool _selectingMarker;

    /// <summary>
    /// Counts a helicopter location only while it exists in the working list. HandleDeletingMarker
    /// removes a location once its last point is gone, which makes this false again.
    /// </summary>
    private bool HelicopterIsPlaced => _emergencyLocations.Any(l => l.Type == EmergencyLocationType.Helicopter);

    /// <summary>
    /// The render tree is built by hand, so the sequence numbers must stay fixed and unique for
    /// Blazor's diffing to match elements across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h100 w100");
        builder.AddAttribute(2, "b-x7skkhkk9d");

        builder.OpenComponent<PropertyMap>(3);
        builder.AddComponentParameter(4, "PropertyLocationDto", Property);
        builder.AddComponentParameter(5, "OnMapLoaded", EventCallback.Factory.Create(this, OnMapLoaded));
        builder.AddComponentParameter(6, "OnMarkerDragged", new Func<double, double, string, Task>(OnMarkerDragged));
        builder.AddComponentParameter(7, "OnMarkerClicked", EventCallback.Factory.Create<string>(this, OnMarkerClicked));
        builder.AddComponentParameter(8, "OnMapClicked", new Action<double, double>(OnMapClicked));
        builder.AddComponentParameter(9, "Class", Class);
        builder.AddAttribute(10, "LeftContent", (RenderFragment)(contentBuilder =>
        {
            if (HasEditingControls)
            {
                // The controls get both the current selection and the active type. Their type
                // change goes back through the ActiveLocationType setter, so picking a type can
                // also retype the selected marker.
                contentBuilder.OpenComponent<EmergencyPlanMapControls>(11);
                contentBuilder.AddComponentParameter(12, "OnCancelClicked", EventCallback.Factory.Create(this, OnCancelClicked));
                contentBuilder.AddComponentParameter(13, "OnFinishClicked", EventCallback.Factory.Create(this, OnFinishClicked));
                contentBuilder.AddComponentParameter(14, "SelectedMarkerId", _selectedMarkerId);
                contentBuilder.AddComponentParameter(15, "OnClearClicked", EventCallback.Factory.Create(this, HandleDeletingMarker));
                contentBuilder.AddComponentParameter(16, "MapLoaded", _mapLoaded);
                contentBuilder.AddComponentParameter(17, "SelectedType", ActiveLocationType);
                contentBuilder.AddComponentParameter(18, "SelectedTypeChanged",
                    EventCallback.Factory.Create<EmergencyLocationType>(this, (EmergencyLocationType selectedType) => { ActiveLocationType = selectedType; }));
                contentBuilder.CloseComponent();
            }
        }));
        // Captures the inner map. Every drawing call depends on _mapRef, which is set during the
        // first render, before OnMapLoaded can run.
        builder.AddComponentReferenceCapture(19, mapComponent => _mapRef = (PropertyMap)mapComponent);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// The flag is set before drawing so that later EmergencyPlan assignments draw right away. The
    /// parent's OnMapLoad fires only after the markers and view are in place.
    /// </summary>
    private async Task OnMapLoaded()
    {
        _mapLoaded = true;
        await DrawEmergenciesIfReady();
        await OnMapLoad.InvokeAsync();
    }

    private async Task DrawEmergenciesIfReady()
    {
        if (_mapLoaded)
        {
            await RedrawEmergencies();
            await SetMapCenterAndZoom();
        }
    }

    /// <summary>
    /// Rebuilds all markers from the working list. For example, with selectedMarkerId "p2", only
    /// point "p2" gets its location's active icon and the rest get passive icons. A null or blank
    /// id highlights nothing.
    /// </summary>
    private async Task RedrawEmergencies(string selectedMarkerId = null)
    {
        await _mapRef.Map.RemoveAllMarkers();

        foreach (EmergencyLocationModel location in _emergencyLocations)
        {
            foreach (MapObjectModel mapPoint in location.Locations)
            {
                bool isSelected = !string.IsNullOrWhiteSpace(selectedMarkerId) && selectedMarkerId == mapPoint.Id;
                await RedrawEmergencyPin(location, mapPoint, HasEditingControls, isSelected);
            }
        }
    }

    /// <summary>
    /// The map expects an Action, so this handler is async void. A click does nothing unless
    /// editing is on and a type is chosen. A second helicopter location is refused with a snackbar
    /// message.
    /// </summary>
    private async void OnMapClicked(double latitude, double longitude)
    {
        if(!HasEditingControls || _activeLocationType == EmergencyLocationType.None)
        {
            return;
        }

        if (_activeLocationType == EmergencyLocationType.Helicopter && HelicopterIsPlaced)
        {
            Snackbar.Add(Resource.OnlyOneHelicopter, Severity.Error);
            return;
        }

        await HandleAddMapMarker(latitude, longitude);
    }

    /// <summary>
    /// The working list is emptied and the plan is left as it was. The controls stay hidden until
    /// the parent sets HasEditingControls again.
    /// </summary>
    private async Task OnCancelClicked()
    {
        _activeLocation = null;
        _emergencyLocations = new();
        HasEditingControls = false;
        await InvokeAsync(StateHasChanged);
        await CancelClicked.InvokeAsync();
    }

    private async Task OnFinishClicked()
    {
        _activeLocation = null;
        _emergencyPlan.EmergencyLocations = _emergencyLocations;
        HasEditingControls = false;
        await InvokeAsync(StateHasChanged);
        await FinishClicked.InvokeAsync();
    }

    /// <summary>
    /// The test uses the plan's saved locations, not the working list. When there are some, the
    /// view spans the union of the first geofence feature's bounds and the plan's bounds. For
    /// example, a property minX of 10 and a plan west of 9 give a left edge of 9.
    /// </summary>
    private async Task SetMapCenterAndZoom()
    {
        if (_emergencyPlan.EmergencyLocations.Any())
        {
            var propertyBounds = Property.GeoFence.Features.FirstOrDefault().GetBoundsFromFeature();
            var emergencyPlanBounds = _emergencyPlan.GetBounds();

            var minX = Math.Min(propertyBounds.minX, emergencyPlanBounds.west);
            var maxX = Math.Max(propertyBounds.maxX, emergencyPlanBounds.east);
            var minY = Math.Min(propertyBounds.minY, emergencyPlanBounds.south);
            var maxY = Math.Max(propertyBounds.maxY, emergencyPlanBounds.north);

            await _mapRef.SetMapCenterAndZoomToBounds((minX, minY, maxX, maxY));
        }
        else
        {
            await _mapRef.SetMapCenterAndZoomToProperty();
        }
    }

    private async Task RedrawEmergencyPin(EmergencyLocationModel locationModel, MapObjectModel? mapObject, bool editable = false, bool isSelected = false)
    {
        // Editable markers get the full-map class as well and can be dragged by the map.
        string icon = isSelected ? locationModel.GetActiveImagePath() : locationModel.GetPassiveImagePath();
        await _mapRef.Map.AddMarker(mapObject?.Position, mapObject?.Id, editable ? EmergencyPinFullMapClass : EmergencyPinClass, icon, editable);
    }

    /// <summary>
    /// Order matters: _selectingMarker must be true while ActiveLocationType is assigned, or the
    /// setter would retype the marker just clicked. First throws if the id is not in the working
    /// list.
    /// </summary>
    private async Task OnMarkerClicked(string markerId)
    {
        if (HasEditingControls)
        {
            _selectingMarker = true;
            _selectedMarkerId = markerId;
            await RedrawEmergencies(markerId);
            ActiveLocationType = _emergencyLocations.First(r => r.Locations.Any(l => l.Id == markerId)).Type;
            await InvokeAsync(StateHasChanged);
            _selectingMarker = false;
        }
    }

    private async Task EditMarkerType(EmergencyLocationType oldValue, EmergencyLocationType newValue)
    {
        // The helicopter check fails when any helicopter location exists, including the one that
        // owns the selected marker. In that case the type stays as it was and _activeLocation is
        // put back to the old type's location.
        if (newValue == EmergencyLocationType.Helicopter && HelicopterIsPlaced)
        {
            Snackbar.Add(Resource.OnlyOneHelicopter, Severity.Error);
            _activeLocation = _emergencyLocations.Find(loc => loc.Type == oldValue);
            return;
        }

        _activeLocationType = newValue;

        // The point is read before deletion because HandleDeletingMarker removes it and clears
        // _selectedMarkerId. It is then re-added at the same position under _activeLocation, which
        // the setter already pointed at the new type's location, or a new one is created.
        var point = _emergencyLocations.First(l => l.Type == oldValue).Locations.First(l => l.Id == _selectedMarkerId);
        
        await HandleDeletingMarker();

        await HandleAddMapMarker(point.Position.Latitude, point.Position.Longitude);

        _selectedMarkerId = string.Empty;
        await RedrawEmergencies();
    }

    /// <summary>
    /// After deleting, a location with no points left is dropped, and it is unset as active, so
    /// that the next add creates a fresh location of the current type.
    /// </summary>
    private async Task HandleDeletingMarker()
    {
        var location = await DeleteMarker(_selectedMarkerId);
        _selectedMarkerId = string.Empty;
        await InvokeAsync(StateHasChanged);

        if (location != null && !location.Locations.Any())
        {
            if (Equals(_activeLocation, location))
            {
                _activeLocation = null;
            }
            _emergencyLocations.Remove(location);
        }
    }

    private async Task HandleAddMapMarker(double latitude, double longitude)
    {
        // With no location of this type yet, a new multipoint location is created and becomes the
        // active one. Later clicks append to it.
        if (_activeLocation == null)
        {
            var mapPoint = new MapObjectModel(new GeoJSON.Net.Geometry.Point(new GeoJSON.Net.Geometry.Position(latitude, longitude)));
            _activeLocation = new EmergencyLocationModel
            {
                Type = _activeLocationType,
                PointType = EmergencyPointType.Multipoint,
                Locations = new() { mapPoint }
            };
            _emergencyLocations.Add(_activeLocation);
        }
        else
        {
            _activeLocation.AddEmergencyLocation(latitude, longitude);
        }

        _selectedMarkerId = null;
        await RedrawEmergencies();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// A drag is handled as a delete followed by an add. The point gets a new id, so the selection
    /// follows the new id to keep the controls showing a selected marker.
    /// </summary>
    private async Task OnMarkerDragged(double latitude, double longitude, string markerId)
    {
        var location = await DeleteMarker(markerId);

        if (location != null)
        {
            var newMapObj = location.AddEmergencyLocation(latitude, longitude);
            _selectedMarkerId = newMapObj.Id;
            await RedrawEmergencies();
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// The marker is removed from both the map and its owning location. The owner is returned even
    /// when it is now empty, or null if no location had that id. Callers decide whether to drop the
    /// empty location.
    /// </summary>
    private async Task<EmergencyLocationModel> DeleteMarker(string markerId)
    {
        await _mapRef.Map.RemoveMarker(markerId);

        var location = _emergencyLocations.FirstOrDefault(l => l.Locations.Any(mapObj => mapObj.Id == markerId));

        location?.Locations.RemoveAll(mapObj => mapObj.Id == markerId);

        return location;
    }
}
