/*
 * Shows a property map with a single task-location pin, and lets the user set that location by
 * tapping the map or dragging the pin. Setting PropertyId loads the property boundary through the
 * property service, and the boundary is passed to the embedded PropertyMap on render. Once the map
 * loads, any existing location gets a pin and the map flies to it. Taps and drags replace
 * TaskLocation and report it through TaskLocationChanged, unless Readonly is set. Every marker
 * call goes through the PropertyMap reference captured during rendering.
 */
namespace Brirobex.WebBlazor.Components.Tasks;

using Maps;
using Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Constants;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Services;

public class TaskMap : ComponentBase
{
    [Inject]
    private ISettings _settings { get; set; }

    [Inject]
    private IPropertyService _propertyService { get; set; }

    /// <summary>
    /// Pause in MapLoaded between placing the pin and flying to it.
    /// </summary>
    const double WaitTimeAtPropertySeconds = 0.6;

    /// <summary>
    /// Every add and remove uses this one id, so the component manages exactly one pin.
    /// </summary>
    const string MarkerId = "taskLocation";

    const string MarkerClass = "marker";

    private MudColor _taskColor;

    private PropertyMap _propertyMap;

    #region Properties

    /// <summary>
    /// The property for this task, we use the property boundary for zooming into and to limit task location selection
    /// </summary>
    [Parameter]
    public long? PropertyId
    {
        get => _propertyId;
        set
        {
            // Only a changed id does anything: null clears the boundary at once, while a value
            // fetches the boundary asynchronously and re-renders when it arrives.
            if (_propertyId != value)
            {
                _propertyId = value;
                if (!_propertyId.HasValue)
                {
                    PropertyLocationDto = null;
                    InvokeAsync(StateHasChanged);
                }
                else
                {
                    InvokeAsync(async () => {
                        PropertyLocationDto = await _propertyService.GetBoundary(PropertyId.Value);
                        await InvokeAsync(StateHasChanged);
                    });
                }
            }
        }
    }
    private long? _propertyId = null;

    [Parameter]
    public PropertyLocationDto PropertyLocationDto { get; set; }

    [Parameter]
    public bool Readonly { get; set; }

    /// <summary>
    /// The task location (lat/lng)
    /// </summary>
    [Parameter]
    public LocationDto TaskLocation { get; set; }

    [Parameter]
    public EventCallback<LocationDto> TaskLocationChanged { get; set; }

    [Parameter]
    public MudColor TaskColor
    {
        get => _taskColor;
        set
        {
            if (value == _taskColor)
            {
                return;
            }

            _taskColor = value;

            // A new colour means the pin image changes, so the pin is rebuilt through
            // UpdatePinColor.
            InvokeAsync(UpdatePinColor);
        }
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tasks-map-container");

        builder.OpenComponent<PropertyMap>(2);
        builder.AddAttribute(3, "PropertyLocationDto", PropertyLocationDto);
        builder.AddAttribute(4, "OnMapLoaded", EventCallback.Factory.Create(this, MapLoaded));
        builder.AddAttribute(5, "OnMapClicked", new Action<double, double>(MapTapped));
        builder.AddAttribute(6, "OnMarkerDragged", new Func<double, double, string, Task>(MarkerDragged));
        // Stores the rendered PropertyMap so the handlers below can reach its Map for markers and
        // FlyTo.
        builder.AddComponentReferenceCapture(7, map => _propertyMap = (PropertyMap)map);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private async Task MapLoaded()
    {
        // With no stored location there is no pin to place and nowhere to fly.
        if (TaskLocation != null)
        {
            await CreateTaskPin();

            // Make sure the marker has already been set before flying to the location, for some
            // reason it seems to change the centre slightly afterwards
            await Task.Delay(TimeSpan.FromSeconds(WaitTimeAtPropertySeconds));

            await _propertyMap.Map.FlyTo(TaskLocation.Latitude, TaskLocation.Longitude, null);
        }
    }

    private async void MapTapped(double lat, double lng)
    {
        if (Readonly)
        {
            return;
        }

        TaskLocation = new LocationDto(lat, lng);

        // Remove the old pin before adding the new one, so there is still only one marker under
        // MarkerId.
        await _propertyMap.Map.RemoveMarker(MarkerId);
        await CreateTaskPin();

        await TaskLocationChanged.InvokeAsync(TaskLocation);

        await InvokeAsync(StateHasChanged);
    }

    private async Task MarkerDragged(double lat, double lng, string id)
    {
        if (Readonly)
        {
            return;
        }

        // Unlike a tap, a drag does not rebuild the pin; only the stored location is replaced and
        // reported.
        TaskLocation = new LocationDto(lat, lng);

        await TaskLocationChanged.InvokeAsync(TaskLocation);

        await InvokeAsync(StateHasChanged);
    }

    private async Task CreateTaskPin()
    {
        // The pin image path depends on the colour's hex string; a null TaskColor passes null.
        var path = TaskColors.GetPinPathForColor(TaskColor?.ToHex(), "_content/Brirobex.WebBlazor.Components/images/tasks", "png");

        // The final flag is true only when the component is not Readonly.
        await _propertyMap.Map.AddMarker(TaskLocation.Latitude, TaskLocation.Longitude, MarkerId, MarkerClass, path, !Readonly);
    }

    private async Task UpdatePinColor()
    {
        // Remove the current marker (seems to be the only way to change the image)
        await _propertyMap.Map.RemoveMarker(MarkerId);
        await CreateTaskPin();
    }
}
