/*
 * Renders a full-width map editor for drawing or picking a property boundary, with a side panel of
 * tool buttons, a Cancel/Finish pair and a loading overlay. Every boundary change, whether drawn,
 * edited or fetched from the LINZ service by clicking the map, flows through
 * UpdatePropertyLocationFeature. That method merges the change with the current boundary into one
 * MultiPolygon feature, then clears the map's editable features and re-adds that feature. Map
 * calls go through the captured PropertyMap reference, so they only work after the first render,
 * beginning with MapLoaded. Finish converts the feature into a new PropertyLocationDto and hands
 * it back through the two-way bound parameters.
 */
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Maps;

public class EditPropertyMap : ComponentBase, IDisposable
{
    /// <summary>
    /// Captured from the render tree in BuildRenderTree; null until the PropertyMap child has
    /// rendered, so every map call assumes MapLoaded has already fired.
    /// </summary>
    private PropertyMap _propertyMap;
    /// <summary>
    /// Starts true so the overlay covers the map until MapLoaded runs, and doubles as a busy flag
    /// that blocks new LINZ lookups while one is in flight.
    /// </summary>
    private bool _isLoading = true;
    private const int DefaultZoomRadiusMetres = 1000;
    /// <summary>
    /// The single boundary currently on the map, normally a MultiPolygon with PropertyFeatureId;
    /// null means no boundary, which Finish rejects.
    /// </summary>
    private Feature _propertyLocationFeature;
    /// <summary>
    /// When true, map clicks fetch parcel polygons from LinzService instead of being ignored; it is
    /// cleared whenever the map centre or boundary leaves the NZ box.
    /// </summary>
    private bool _inLinzMode;
    /// <summary>
    /// Controls whether the LINZ button is rendered; recomputed from map-centre moves and from the
    /// boundary's first vertex.
    /// </summary>
    private bool _inNewZealand;
    /// <summary>
    /// True when the viewport does not reach the MdAndUp breakpoint; hides the help text and
    /// shrinks the buttons.
    /// </summary>
    private bool _isScreenSizeSmall;
    
    /// <summary>
    /// Paired with EditingPropertyDtoChanged for two-way binding; replaced with a new instance on
    /// Finish rather than mutated.
    /// </summary>
    [Parameter]
    public PropertyLocationDto EditingPropertyDto { get; set; }

    [Parameter]
    public EventCallback<PropertyLocationDto> EditingPropertyDtoChanged { get; set; }

    [Parameter]
    public LocationDto CreatingStartLocationDto { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    /// <summary>
    /// Raised with false by Cancel and Finish so the parent can close the editor.
    /// </summary>
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }
    [Inject]
    private ILinzService LinzService { get; set; }
    [Inject]
    private IBrowserViewportService BreakpointService { get; set; }
    
    /// <summary>
    /// Strict bounds, so a point exactly on an edge counts as outside: latitude -41 and longitude
    /// 174 is inside, while longitude 180 is not.
    /// </summary>
    private const double NzMinLat = -52;
    private const double NzMaxLat = -33;
    private const double NzMinLng = 165;
    private const double NzMaxLng = 180;
    /// <summary>
    /// Fixed id given to every boundary feature, so EditFeature can always target it and the map
    /// never holds more than one.
    /// </summary>
    private const string PropertyFeatureId = "property-boundary";
    private const string ColorJsonPropertyName = "color";
    private Guid _breakpointSubscriptionId;

    /// <summary>
    /// Renders nothing while hidden, so hiding removes both the map and the overlay from the tree.
    /// The map's callbacks are wired to this component's handlers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!IsVisible)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "edit-property-map-container");
        builder.AddAttribute(2, "b-jxyibeb8h2");

        builder.OpenComponent<PropertyMap>(3);
        // EventCallback handlers re-render this component after they finish, so MapLoaded can
        // clear _isLoading without calling StateHasChanged.
        builder.AddComponentParameter(4, "OnMapLoaded", EventCallback.Factory.Create(this, MapLoaded));
        builder.AddComponentParameter(5, "OnEditableFeatureCreated", EventCallback.Factory.Create<Feature>(this, BoundaryCreated));
        builder.AddComponentParameter(6, "OnEditableFeatureUpdated", EventCallback.Factory.Create<Feature>(this, UpdatedBoundary));
        builder.AddComponentParameter(7, "OnEditableFeatureSelectionChanged", EventCallback.Factory.Create<Feature>(this, BoundarySelectionChanged));
        builder.AddComponentParameter(8, "OnFeatureEditModeEntered", EventCallback.Factory.Create(this, () => { }));
        // Plain Action callbacks do not trigger a re-render, which is why OnMapClicked and
        // UpdateLinzAvailability call StateHasChanged themselves.
        builder.AddComponentParameter(9, "OnMapClicked", new Action<double, double>(OnMapClicked));
        builder.AddComponentParameter(10, "OnMapCenterChanged", new Action<double, double>(UpdateLinzAvailability));
        builder.AddComponentParameter(11, "PropertyLocationDto", EditingPropertyDto);
        builder.AddComponentParameter(12, "HidePropertyBoundary", true);
        builder.AddComponentParameter(13, "DefaultLocation", CreatingStartLocationDto);
        // The zoom radius is only sent alongside a start location; otherwise null is passed.
        builder.AddComponentParameter(14, "DefaultZoomRadiusMetres", CreatingStartLocationDto != null ? (double?)DefaultZoomRadiusMetres : null);
        builder.AddComponentParameter(15, "Class", "w100");
        builder.AddComponentParameter(16, "DefaultDrawColor", "#0099CC");
        builder.AddAttribute(17, "LeftContent", (RenderFragment)(leftBuilder =>
        {
            leftBuilder.OpenComponent<MudPaper>(18);
            leftBuilder.AddComponentParameter(19, "class", "pa-2 pa-sm-4");
            leftBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                if (!_isScreenSizeSmall)
                {
                    paperBuilder.OpenComponent<MudText>(21);
                    paperBuilder.AddComponentParameter(22, "Typo", Typo.h6);
                    paperBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(24, Resource.SetBoundary)));
                    paperBuilder.CloseComponent();

                    paperBuilder.OpenComponent<MudText>(26);
                    paperBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(28, Resource.SetTheLocationOfYourPropertysBoundary)));
                    paperBuilder.CloseComponent();

                    paperBuilder.OpenComponent<MudText>(30);
                    paperBuilder.AddComponentParameter(31, "Class", "mt-6 mb-9");
                    paperBuilder.AddComponentParameter(32, "Style", "max-width: 400px;");
                    paperBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(34, Resource.YouCanDeleteAPointOnYourBoundaryBy)));
                    paperBuilder.CloseComponent();
                }

                paperBuilder.OpenElement(35, "div");
                paperBuilder.AddAttribute(36, "class", "d-flex my-1 my-sm-4 gap-4");
                paperBuilder.AddAttribute(37, "b-jxyibeb8h2");

                paperBuilder.OpenComponent<BrirobexIconButton>(38);
                paperBuilder.AddComponentParameter(39, "Type", ButtonType.Secondary);
                paperBuilder.AddComponentParameter(40, "Size", _isScreenSizeSmall ? ButtonSize.Medium : ButtonSize.ExtraLarge);
                paperBuilder.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create(this, OnAddClicked));
                paperBuilder.AddComponentParameter(42, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>");
                paperBuilder.CloseComponent();

                // The LINZ button appears only while the map centre or boundary lies inside the NZ
                // box.
                if (_inNewZealand)
                {
                    paperBuilder.OpenComponent<BrirobexButton>(43);
                    paperBuilder.AddComponentParameter(44, "Type", ButtonType.Secondary);
                    paperBuilder.AddComponentParameter(45, "Size", _isScreenSizeSmall ? ButtonSize.Medium : ButtonSize.ExtraLarge);
                    paperBuilder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLinzClicked));
                    paperBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(48, Resource.UseLinzTitle)));
                    paperBuilder.CloseComponent();
                }

                paperBuilder.OpenComponent<BrirobexIconButton>(49);
                paperBuilder.AddComponentParameter(50, "Type", ButtonType.SecondaryDestructive);
                paperBuilder.AddComponentParameter(51, "Size", _isScreenSizeSmall ? ButtonSize.Medium : ButtonSize.ExtraLarge);
                paperBuilder.AddComponentParameter(52, "OnClick", EventCallback.Factory.Create(this, OnClearClicked));
                paperBuilder.AddComponentParameter(53, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                paperBuilder.CloseComponent();

                paperBuilder.CloseElement();

                paperBuilder.OpenElement(55, "div");
                paperBuilder.AddAttribute(56, "class", "d-flex mt-3 mb-1 mt-sm-8 mb-sm-4 gap-4 justify-end");
                paperBuilder.AddAttribute(57, "b-jxyibeb8h2");

                paperBuilder.OpenComponent<BrirobexButton>(58);
                paperBuilder.AddComponentParameter(59, "Type", ButtonType.Secondary);
                paperBuilder.AddComponentParameter(60, "Size", _isScreenSizeSmall ? ButtonSize.Small : ButtonSize.Medium);
                paperBuilder.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClicked));
                paperBuilder.AddAttribute(62, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(63, Resource.Cancel)));
                paperBuilder.CloseComponent();

                paperBuilder.OpenComponent<BrirobexButton>(65);
                paperBuilder.AddComponentParameter(66, "Type", ButtonType.Primary);
                paperBuilder.AddComponentParameter(67, "Size", _isScreenSizeSmall ? ButtonSize.Small : ButtonSize.Medium);
                paperBuilder.AddComponentParameter(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnFinishClicked));
                paperBuilder.AddAttribute(69, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(70, Resource.Finish)));
                paperBuilder.CloseComponent();

                paperBuilder.CloseElement();
            }));
            leftBuilder.CloseComponent();
        }));
        // This is the only assignment of _propertyMap; it runs on each render of the map
        // component.
        builder.AddComponentReferenceCapture(71, value => _propertyMap = (PropertyMap)value);
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<LoadingOverlay>(73);
        builder.AddComponentParameter(74, "IsVisible", _isLoading);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Subscribes with fireImmediately false, then reads the current breakpoint once, so the
        // initial size is applied exactly once. The id is kept so Dispose can unsubscribe the same
        // handler.
        await BreakpointService.SubscribeAsync(_breakpointSubscriptionId = Guid.NewGuid(), args => ScreenSizeChanged(args.Breakpoint), fireImmediately: false);
        var breakpoint = await BreakpointService.GetCurrentBreakpointAsync();
        ScreenSizeChanged(breakpoint);
    }

    public void Dispose()
    {
        BreakpointService.UnsubscribeAsync(_breakpointSubscriptionId);
    }
    
    /// <summary>
    /// Ignores the breakpoint it is given and asks whether MdAndUp fits the window, so the result
    /// depends only on the live window size. It re-renders only when the small or large state
    /// actually flips.
    /// </summary>
    private void ScreenSizeChanged(Breakpoint obj)
    {
        InvokeAsync(async () =>
        {
            var initialValue = _isScreenSizeSmall;
            _isScreenSizeSmall = !(await BreakpointService.IsBreakpointWithinWindowSizeAsync(Breakpoint.MdAndUp));
            if (initialValue != _isScreenSizeSmall)
                await InvokeAsync(StateHasChanged);
        });
    }

    /// <summary>
    /// Loads an existing boundary when the DTO has one. Only the first feature of the GeoFence is
    /// used, and its colour and id are replaced with this component's fixed ones. BoundaryCreated
    /// then merges it through UpdatePropertyLocationFeature, which removes the plain feature just
    /// added and re-adds it as a MultiPolygon. The start-location LINZ check runs only when
    /// Features is non-null but empty; a null GeoFence or null Features skips it.
    /// </summary>
    private async Task MapLoaded()
    {
        if (EditingPropertyDto?.GeoFence?.Features != null)
        {
            // We get the first feature for now
            _propertyLocationFeature = null;
            var feature = EditingPropertyDto.GeoFence.Features.FirstOrDefault();
            if (feature != null)
            {
                var featureWithId = new Feature(feature.Geometry, new GeoJsonProperties(new GeoJsonProperty(ColorJsonPropertyName, "#0099CC")), PropertyFeatureId);
                await ((IMapWithEditableFeatures)_propertyMap.Map).AddEditableFeature(featureWithId);
                await _propertyMap.Map.EditFeature(featureWithId.Id);
                await BoundaryCreated(featureWithId);
            }
            else if (CreatingStartLocationDto != null)
                UpdateLinzAvailability(CreatingStartLocationDto.Latitude, CreatingStartLocationDto.Longitude);
        }

        _isLoading = false;
    }

    /// <summary>
    /// A newly drawn polygon is merged with any existing boundary, so drawing again adds another
    /// polygon to the same MultiPolygon.
    /// </summary>
    private async Task BoundaryCreated(Feature feature)
    {
        await UpdatePropertyLocationFeature(new List<Feature>() { feature });
    }
    
    /// <summary>
    /// Stores the edited feature as the current boundary and passes an empty list.
    /// UpdatePropertyLocationFeature then appends it and re-wraps it alone as a MultiPolygon,
    /// replacing the old version instead of merging with it.
    /// </summary>
    private async Task UpdatedBoundary(Feature feature)
    {
        _propertyLocationFeature = feature;
        await UpdatePropertyLocationFeature(new List<Feature>());
    }

    /// <summary>
    /// Only refreshes the UI; the selection itself is not stored.
    /// </summary>
    private async Task BoundarySelectionChanged(Feature feature)
    {
        await InvokeAsync(StateHasChanged);
    }
    
    /// <summary>
    /// Acts only in LINZ mode and when not already loading, so repeated clicks during a lookup are
    /// dropped. The work is marshalled onto the renderer. The finally block always clears the busy
    /// flag, even if the service throws. A null result leaves the boundary unchanged.
    /// </summary>
    private void OnMapClicked(double lat, double lng)
    {
        if (_inLinzMode && !_isLoading)
        {
            InvokeAsync(async () =>
            {
                try
                {
                    _isLoading = true;
                    await InvokeAsync(StateHasChanged);

                    var featureCollection = await LinzService.GetPolygonsForPoint(lat, lng);
                    if (featureCollection != null)
                        await UpdatePropertyLocationFeature(featureCollection.Features);
                }
                finally
                {
                    _isLoading = false;
                    await InvokeAsync(StateHasChanged);
                }
            });
        }
    }

    /// <summary>
    /// Appends the current boundary to the list it is given, which mutates the caller's list; that
    /// includes the LINZ result's Features list. It then combines everything into one feature and
    /// replaces all editable features on the map. Clearing happens before the re-add so the map
    /// keeps a single feature with the fixed id. If combining yields null, the map is left empty
    /// and the boundary becomes null.
    /// </summary>
    private async Task UpdatePropertyLocationFeature(List<Feature> newFeatures)
    {
        if (_propertyLocationFeature != null)
            newFeatures.Add(_propertyLocationFeature);
        var feature = CombineFeaturesIntoOneMultiPolygonFeature(newFeatures);

        await _propertyMap.Map.DeselectAllEditableFeatures();
        await _propertyMap.Map.RemoveAllEditableFeatures();
            
        _propertyLocationFeature = feature;

        if (_propertyLocationFeature != null)
        {
            // Run before the feature is re-added so the LINZ button reflects where the new
            // boundary lies.
            UpdateLinzAvailabilityFromPropertyLocation();
            await ((IMapWithEditableFeatures)_propertyMap.Map).AddEditableFeature(_propertyLocationFeature);
            await _propertyMap.Map.EditFeature(_propertyLocationFeature.Id);
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Uses the first vertex of the first ring of the first polygon as a representative point. Any
    /// missing level in that chain simply skips the check.
    /// </summary>
    private void UpdateLinzAvailabilityFromPropertyLocation()
    {
        if (_propertyLocationFeature != null && _propertyLocationFeature.Geometry.Type == GeoJSONObjectType.MultiPolygon)
        {
            var polygon = ((MultiPolygon)_propertyLocationFeature.Geometry).Coordinates.FirstOrDefault();
            var lineString = polygon?.Coordinates.FirstOrDefault();
            var position = lineString?.Coordinates.FirstOrDefault();
            if (position != null)
                UpdateLinzAvailability(position.Latitude, position.Longitude);
        }
    }
    
    /// <summary>
    /// Leaving the NZ box also turns off LINZ mode, so clicks outside the supported area never
    /// fetch parcels. The UI re-renders only when the in-NZ state changes.
    /// </summary>
    private void UpdateLinzAvailability(double lat, double lng)
    {
        var initialInNz = _inNewZealand;
        _inNewZealand = lat > NzMinLat && lat < NzMaxLat && lng > NzMinLng && lng < NzMaxLng;
        if (initialInNz != _inNewZealand)
        {
            if (_inNewZealand == false)
                _inLinzMode = false;
            InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Leaves LINZ mode first so clicks made while drawing do not also trigger parcel lookups.
    /// </summary>
    private async Task OnAddClicked()
    {
        _inLinzMode = false;
        await _propertyMap.Map.StartDrawingPolygon();
    }
    
    /// <summary>
    /// Deselects first so the next map clicks act as LINZ lookups rather than edits of the selected
    /// feature.
    /// </summary>
    private async Task OnLinzClicked()
    {
        await _propertyMap.Map.DeselectAllEditableFeatures();
        _inLinzMode = true;
    }
    
    /// <summary>
    /// Removes the boundary from the map and from this component only; EditingPropertyDto keeps
    /// whatever it held.
    /// </summary>
    private async Task OnClearClicked()
    {
        _inLinzMode = false;
        await _propertyMap.Map.RemoveAllEditableFeatures();
        _propertyLocationFeature = null;
    }
    
    /// <summary>
    /// Discards the unsaved boundary and hides the editor without touching EditingPropertyDto.
    /// </summary>
    private void OnCancelClicked()
    {
        _propertyLocationFeature = null;
        IsVisible = false;
        IsVisibleChanged.InvokeAsync(IsVisible);
    }
    
    /// <summary>
    /// Rejects a missing boundary with a prompt and any non-MultiPolygon geometry with a generic
    /// error; both leave the editor open. Otherwise it shows the overlay, publishes the new DTO,
    /// hides the editor and resets the boundary and LINZ mode.
    /// </summary>
    private async Task OnFinishClicked()
    {
        if (_propertyLocationFeature == null)
        {
            Snackbar.Add(Resource.EitherAddABoundaryOrCancel, Severity.Error);
            return;
        }

        if (_propertyLocationFeature.Geometry.Type != GeoJSONObjectType.MultiPolygon)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            return;
        }

        _isLoading = true;
        await InvokeAsync(StateHasChanged);
        
        // Update the dto
        await UpdateEditingPropertyDtoForSave();

        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);

        _propertyLocationFeature = null;
        _inLinzMode = false;
        
        await InvokeAsync(StateHasChanged);
    }
    
    /// <summary>
    /// Builds a new DTO holding only the boundary as a one-feature collection, plus the centre and
    /// radius that the geometry helper returns as a tuple. The parent receives this new instance
    /// through EditingPropertyDtoChanged.
    /// </summary>
    private async Task UpdateEditingPropertyDtoForSave()
    {
        var (lat, lng, radius) = GeometryUtils.GetCentreAndRadiusOfPolygonFromBounds(_propertyLocationFeature);
        EditingPropertyDto = new PropertyLocationDto
        {
            GeoFence = new FeatureCollection(new List<Feature>() { _propertyLocationFeature }),
            GeoFenceCentre = new LocationDto(lat, lng),
            CircleRadius = radius
        };
        await EditingPropertyDtoChanged.InvokeAsync(EditingPropertyDto);
    }

    /// <summary>
    /// An empty list, or a helper result of null, yields null, which callers treat as no boundary.
    /// Any result gets the fixed colour and PropertyFeatureId.
    /// </summary>
    private Feature CombineFeaturesIntoOneMultiPolygonFeature(List<Feature> features)
    {
        if (!features.Any())
            return null;

        var multiPolygon = GeometryUtils.CombineFeaturesIntoOneMultiPolygon(features);
        if (multiPolygon == null)
            return null;

        return new Feature(multiPolygon, new GeoJsonProperties(new GeoJsonProperty(ColorJsonPropertyName, "#0099CC")), PropertyFeatureId);
    }
}
