/*
 * Shows a property's boundary and its locations of interest on a Mapbox map, inside a lockable
 * paid-feature tab. Initialization loads the boundary first, then builds a
 * LocationOfInterestMapLogic and merges its layers with the boundary layer into the map's layer
 * list. It also registers JavaScript callbacks for the edit and delete buttons. Until both the
 * boundary and the logic object exist, a skeleton renders instead of the map and menu. Menu
 * events, map clicks and JS callbacks are handed to the logic object along with the captured map,
 * dialog or menu references. When the map reports it has loaded, the view moves to the padded
 * boundary extent.
 */
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Maps.Layers;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Properties;
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyMappingTab : ComponentBase, IAsyncDisposable
{
    [Inject] private HtmlRenderer HtmlRenderer { get; set; }
    [Inject] private ILocationsOfInterestService LocationsOfInterestService { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }

    /// <summary>
    /// Read only during OnInitializedAsync, to fetch the boundary and build the map logic, so a
    /// later change is not picked up by either.
    /// </summary>
    [CascadingParameter] public long PropertyId { get; set; }
    /// <summary>
    /// Forwarded unchanged to LockablePropertyTab and defaults to false.
    /// </summary>
    [Parameter] public bool IsUnlocked { get; set; } = false;
    /// <summary>
    /// Set by reference capture only once the map component has rendered, so it is null before the
    /// unlocked content first shows the map.
    /// </summary>
    private MapboxMap _map;

    /// <summary>
    /// Receives its features in SetupProperty; the style draws a white outline of width 2 over a
    /// white fill at 0.25 opacity.
    /// </summary>
    private readonly ShapeMapLayer _boundaryLayer = new("property_boundary")
    {
        Style = new ShapeMapLayerStyle
        {
            FillColor = "#FFFFFF",
            FillOpacity = 0.25,
            LineColor = "#FFFFFF",
            LineWidth = 2
        }
    };

    /// <summary>
    /// Empty until OnInitializedAsync replaces it with a new list holding the boundary layer
    /// followed by the map logic's layers.
    /// </summary>
    private List<MapLayer> _mapLayers = new List<MapLayer>();

    /// <summary>
    /// The menu and dialog fields are filled by reference capture during rendering and are passed
    /// to the map logic when the user acts.
    /// </summary>
    private LocationOfInterestMapMenu _locationOfInterestMapMenu;
    private UnsavedChangesDialog _unsavedChangesDialog;
    private ConfirmationDialog _confirmationDialog;
    private JsCallbackWrapper _jsCallBackWrapper;


    /// <summary>
    /// Stays null until SetupProperty returns; rendering checks it to choose between the skeleton
    /// and the map.
    /// </summary>
    private PropertyLocationDto _propertyLocation;
    private LocationOfInterestMapLogic _locationOfInterestMapLogic;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Awaited first so the boundary layer already holds its features before the layer list is
        // built, and so a failing fetch stops the rest of initialization.
        await SetupProperty();

        _locationOfInterestMapLogic = new LocationOfInterestMapLogic(PropertyId, LocationsOfInterestService, Snackbar);
        // InvokeAsync moves the re-render onto the component's dispatcher, because the logic may
        // raise this event from outside a render context.
        _locationOfInterestMapLogic.StateHasChanged += (_, _) => InvokeAsync(StateHasChanged);
        // Awaited before the logic's Layers are read on the next line.
        await _locationOfInterestMapLogic.Init(HtmlRenderer);
        _mapLayers = new List<MapLayer> { _boundaryLayer, }.Concat(_locationOfInterestMapLogic.Layers).ToList();

        _jsCallBackWrapper = new JsCallbackWrapper(JsRuntime);
        // The wrapper is initialized before any callback is registered on it.
        await _jsCallBackWrapper.Init();

        // The names are the keys JavaScript uses to call back; the string payload is passed on to
        // the logic without parsing.
        await _jsCallBackWrapper.SetupCallBack(OnEditInterestButtonClicked, "editLocationOfInterest");
        await _jsCallBackWrapper.SetupCallBack(OnDeleteInterestButtonClicked, "deleteLocationOfInterest");
    }

    public async ValueTask DisposeAsync()
    {
        // The wrapper is null if disposal happens before initialization reached its creation, for
        // example while the boundary fetch was still pending.
        if (_jsCallBackWrapper != null)
        {
            await _jsCallBackWrapper.DisposeAsync();
        }
    }

    private async Task SetupProperty()
    {
        // The code relies on this result and its GeoFence being non-null, since the next line
        // reads the features directly.
        _propertyLocation = await PropertyService.GetBoundary(PropertyId);
        // Each feature's geometry is rewrapped with no properties and an id of
        // "property_boundary_" plus a new GUID, so two features get two distinct ids.
        _boundaryLayer.AddFeatures(_propertyLocation.GeoFence.Features
            .Select(f => new Feature(f.Geometry, null, "property_boundary_" + Guid.NewGuid())).ToList());
    }

    /// <summary>
    /// Runs from the map's Loaded callback; the map only renders once _propertyLocation is set, so
    /// the boundary is available here.
    /// </summary>
    private async Task OnMapLoaded()
    {
        var boundingBox = BriroBex.Portable.Common.Geography.BoundingBox.FromGeometries(_propertyLocation.GeoFence.Features
            .Select(f => f.Geometry));
        // The box is widened before the move so the boundary does not sit flush against the map's
        // edges.
        boundingBox.Pad(0.2);
        await _map.MoveToBoundingBox(boundingBox);

    }

    /// <summary>
    /// Invoked from JavaScript through the wrapper; the current map is passed so the logic can act
    /// on it.
    /// </summary>
    private async Task OnEditInterestButtonClicked(string data)
    {
        await _locationOfInterestMapLogic.OnEditInterestButtonClicked(data, _map);
    }

    private async Task OnDeleteInterestButtonClicked(string data)
    {
        // The confirmation dialog is passed along so the logic can use it for the delete.
        await _locationOfInterestMapLogic.OnDeleteInterestButtonClicked(data, _confirmationDialog);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Brirobex.WebBlazor.Components.Shared.BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", Resource.PropertyTabMapping);
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenComponent<UnsavedChangesDialog>(3);
        __builder.AddComponentParameter(4, "Subheading", Resource.ConfirmUnsavedDialogContinue);
        __builder.AddComponentReferenceCapture(5, value => _unsavedChangesDialog = (UnsavedChangesDialog)value);
        __builder.CloseComponent();
        __builder.AddMarkupContent(6, "\r\n\r\n");
        __builder.OpenComponent<ConfirmationDialog>(7);
        __builder.AddComponentParameter(8, "Icon", "icon-trash-01");
        __builder.AddComponentParameter(9, "IconColor", IconColor.Error);
        __builder.AddComponentParameter(10, "YesActionButtonType", ButtonType.Error);
        __builder.AddComponentParameter(11, "YesActionText", Resource.Delete);
        __builder.AddComponentReferenceCapture(12, value => _confirmationDialog = (ConfirmationDialog)value);
        __builder.CloseComponent();
        __builder.AddMarkupContent(13, "\r\n\r\n");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "style", "width: 100%;height: 100%;");
        __builder.AddAttribute(16, "b-1gnmxvwfg3");
        __builder.OpenComponent<Brirobex.WebBlazor.Components.Property.LockablePropertyTab>(17);
        __builder.AddComponentParameter(18, "PropertyId", PropertyId);
        __builder.AddComponentParameter(19, "Title", Resource.PropertyTabMapping);
        __builder.AddComponentParameter(20, "FeatureName", Resource.BlocksFeatureName);
        __builder.AddComponentParameter(21, "FeatureTagLine", Resource.BlocksFeatureTagline);
        __builder.AddComponentParameter(22, "FeatureDescription", Resource.BlocksFeatureDescription);
        __builder.AddComponentParameter(23, "IsUnlocked", IsUnlocked);
        __builder.AddComponentParameter(24, "IsPaidPropertyFeature", true);
        // This fragment is passed to LockablePropertyTab as UnlockedContent.
        __builder.AddAttribute(25, "UnlockedContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(26, "div");
            // The null-conditional is needed because rendering can happen while OnInitializedAsync
            // is still awaiting, before the logic exists; a selected location adds the CSS
            // variable.
            __builder2.AddAttribute(27, "style", "position: relative;width: 100%;height: 100%;"
                + (_locationOfInterestMapLogic?.SelectedLocationOfInterest == null ? "" : "--unfocused-block-color: #fff;"));
            __builder2.AddAttribute(28, "b-1gnmxvwfg3");
            // Both are required: the map's loaded handler needs the boundary, and every map and
            // menu handler needs the logic.
            if (_propertyLocation != null && _locationOfInterestMapLogic != null)
            {
                __builder2.OpenComponent<MapboxMap>(29);
                __builder2.AddComponentParameter(30, "Layers", _mapLayers);
                __builder2.AddComponentParameter(31, "Loaded", EventCallback.Factory.Create(this, OnMapLoaded));
                // Clicks are handed to the logic together with the captured map.
                __builder2.AddComponentParameter(32, "MapClicked", EventCallback.Factory.Create<MapClickedEventArgs>(this,
                    e => _locationOfInterestMapLogic.OnMapClicked(e, _map)));
                __builder2.AddComponentReferenceCapture(33, value => _map = (MapboxMap)value);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(34, "\r\n                    ");
                __builder2.OpenComponent<LocationOfInterestMapMenu>(35);
                __builder2.AddComponentParameter(36, "Style", "position: absolute;left: 1rem;top: 1rem;");
                __builder2.AddComponentParameter(37, "EditingLocationOfInterest", _locationOfInterestMapLogic.EditingLocationOfInterest);
                __builder2.AddComponentParameter(38, "ColorChanged", EventCallback.Factory.Create<string>(this,
                    value => _locationOfInterestMapLogic.UpdateColor(_map, value)));
                __builder2.AddComponentParameter(39, "OnShapeButtonClicked", EventCallback.Factory.Create(this,
                    () => _locationOfInterestMapLogic.DrawPolygon(_map)));
                __builder2.AddComponentParameter(40, "ShapeButtonSelected", _locationOfInterestMapLogic.IsDrawingPolygon);
                // The shape and line buttons exclude each other: each is disabled while the other
                // one is drawing.
                __builder2.AddComponentParameter(41, "ShapeButtonDisabled", _locationOfInterestMapLogic.IsDrawingLine);
                __builder2.AddComponentParameter(42, "OnLineButtonClicked", EventCallback.Factory.Create(this,
                    () => _locationOfInterestMapLogic.DrawLine(_map)));
                __builder2.AddComponentParameter(43, "LineButtonSelected", _locationOfInterestMapLogic.IsDrawingLine);
                __builder2.AddComponentParameter(44, "LineButtonDisabled", _locationOfInterestMapLogic.IsDrawingPolygon);
                // The menu reference is passed so the logic can work with the menu when
                // continuing.
                __builder2.AddComponentParameter(45, "OnContinueButtonClicked", EventCallback.Factory.Create(this,
                    () => _locationOfInterestMapLogic.OnContinueButtonClicked(_map, _locationOfInterestMapMenu)));
                __builder2.AddComponentParameter(46, "ContinueButtonText", _locationOfInterestMapLogic.ContinueButtonText);
                // Cancelling passes the unsaved-changes dialog, whose subheading was set when it
                // rendered.
                __builder2.AddComponentParameter(47, "OnCancelButtonClicked", EventCallback.Factory.Create(this,
                    () => _locationOfInterestMapLogic.OnCancelButtonClicked(_map, _unsavedChangesDialog)));
                // Re-renders the page after the menu's form closes.
                __builder2.AddComponentParameter(48, "FormClosed", EventCallback.Factory.Create(this,
                    () => InvokeAsync(StateHasChanged)));
                __builder2.AddComponentParameter(49, "Saving", _locationOfInterestMapLogic.Saving);
                __builder2.AddComponentReferenceCapture(50, value => _locationOfInterestMapMenu = (LocationOfInterestMapMenu)value);
                __builder2.CloseComponent();
            }
            else
            {
                // Placeholder filling the tab while the boundary or the map logic is still
                // loading.
                __builder2.OpenComponent<MudSkeleton>(51);
                __builder2.AddComponentParameter(52, "SkeletonType", SkeletonType.Rectangle);
                __builder2.AddComponentParameter(53, "Height", "100%");
                __builder2.AddComponentParameter(54, "Width", "100%");
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
