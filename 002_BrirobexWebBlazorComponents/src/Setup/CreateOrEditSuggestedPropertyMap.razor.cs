/*
 * Renders the boundary section of the suggested-property form: heading text, a Set boundary button
 * that is enabled only while creating, a preview map, and an editing map that the button opens.
 * Assigning Property starts an asynchronous fetch of that property's boundary into
 * CurrentEditingPropertyLocation. Assigning SuggestedLocation stores it as the start location the
 * maps use while no boundary exists. Boundaries drawn in the editing map return through
 * CurrentEditingPropertyLocationChanged, which stores them and refits the preview. IsValid only
 * reports whether a boundary is held, and the Required text mirrors that check.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;
using static Brirobex.WebBlazor.Components.Setup.LinkSuggestedProperty;
using BrirobexText = Brirobex.WebBlazor.Components.Text.BrirobexText;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using ButtonSize = Brirobex.WebBlazor.Components.Enums.ButtonSize;
using FontColor = Brirobex.WebShared.Enums.FontColor;
using FontWeight = Brirobex.WebShared.Enums.FontWeight;

namespace Brirobex.WebBlazor.Components.Setup;

public class CreateOrEditSuggestedPropertyMap : ComponentBase
{
    private const string CssScope = "b-eh39rbz9da";

    private PropertyInfoDto? _property;
    private Maps.PropertyMap? _propertyMapPreview;
    [Parameter] public SuggestedPropertyState State { get; set; }
    /// <summary>
    /// Stays false until a suggested location, a fetched boundary or an edited boundary arrives;
    /// until then the preview, the Required text and ServerSideError are not rendered.
    /// </summary>
    private bool _showMapPreview = false;
    /// <summary>
    /// Visibility of the editing map, two-way bound so the map can close itself through
    /// IsVisibleChanged.
    /// </summary>
    private bool _showMap = false;
    private LocationDto? _suggestedLocation;
    /// <summary>
    /// Radius in metres used when the preview centres on the suggested location alone.
    /// </summary>
    private const int DefaultZoomRadiusMetres = 1000;

    [Parameter]
    public LocationDto? SuggestedLocation
    {
        get => _suggestedLocation;
        set
        {
            // Only a changed value resets the location and reveals the preview, so the parent
            // passing the same value on every render has no effect.
            if (_suggestedLocation != value)
            {
                _suggestedLocation = value;
                CurrentSuggestedPropertyLocation = value;
                _showMapPreview = true;
                // Queues a re-render through the component's dispatcher, because this setter runs
                // while parameters are being assigned.
                InvokeAsync(StateHasChanged);
            }
        }
    }

    [Parameter]
    public PropertyInfoDto? Property
    {
        get => _property;
        set
        {
            if (_property != value)
            {
                _property = value;
                // Starts the fetch without waiting for it, so the boundary and the preview appear
                // on a later render.
                UpdateBoundaryForProperty(value?.PropertyId);
                InvokeAsync(StateHasChanged);
            }
        }
    }

    [Parameter] public string? ServerSideError { get; set; }
    [Inject] private ISuggestedPropertyService SuggestedPropertyService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IPropertyService PropertyService { get; set; } = null!;

    public PropertyLocationDto? CurrentEditingPropertyLocation { get; set; }
    public LocationDto? CurrentSuggestedPropertyLocation { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Property == null || State == default)
        {
            return;
        }

        // The start location is used only while no boundary exists; once a boundary is fetched or
        // drawn, both maps get null here and work from the boundary.
        var startLocation = CurrentEditingPropertyLocation == null ? CurrentSuggestedPropertyLocation : null;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "gap-4 link-properties-section-three");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "field-section-label");
        builder.AddAttribute(5, CssScope);

        builder.OpenComponent<BrirobexText>(6);
        builder.AddComponentParameter(7, "Color", FontColor.Dark);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.Boundary)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(9);
        builder.AddComponentParameter(10, "Color", FontColor.Grey);
        builder.AddComponentParameter(11, "Weight", default(FontWeight));
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.BoundaryDescription)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(13);
        builder.AddComponentParameter(14, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SetBoundaryClicked));
        // Enabled only in Creating state, so an existing property's boundary cannot be redrawn
        // from here.
        builder.AddComponentParameter(16, "Disabled", State != SuggestedPropertyState.Creating);
        builder.AddComponentParameter(17, "Class", "mt-8");
        builder.AddComponentParameter(18, "ButtonStyle", "font-weight: 600;");
        builder.AddComponentParameter(19, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.SetBoundary)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "preview-map-container");
        builder.AddAttribute(23, CssScope);
        if (_showMapPreview)
        {
            // With a boundary, null lets the map fit the boundary; without one, it zooms to 1000 m
            // around startLocation.
            double? zoomRadius = CurrentEditingPropertyLocation != null ? null : DefaultZoomRadiusMetres;

            builder.OpenComponent<Maps.PropertyMap>(24);
            builder.AddComponentParameter(25, "PropertyLocationDto", CurrentEditingPropertyLocation);
            builder.AddComponentParameter(26, "DefaultLocation", startLocation);
            builder.AddComponentParameter(27, "DefaultZoomRadiusMetres", zoomRadius);
            builder.AddComponentParameter(28, "MapEnabled", false);
            builder.AddComponentParameter(29, "Class", "rounded-map");
            builder.AddComponentReferenceCapture(30, map => _propertyMapPreview = (Maps.PropertyMap)map);
            builder.CloseComponent();

            // Shown exactly when IsValid would return false.
            if (CurrentEditingPropertyLocation == null)
            {
                builder.OpenComponent<MudText>(31);
                builder.AddComponentParameter(32, "Color", Color.Error);
                builder.AddComponentParameter(33, "Class", "mt-3");
                builder.AddComponentParameter(34, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.Required)));
                builder.CloseComponent();
            }

            if (!string.IsNullOrWhiteSpace(ServerSideError))
            {
                builder.OpenComponent<MudText>(35);
                builder.AddComponentParameter(36, "Color", Color.Error);
                builder.AddComponentParameter(37, "Class", "mt-3");
                builder.AddComponentParameter(38, "ChildContent", (RenderFragment)(text => text.AddContent(0, ServerSideError)));
                builder.CloseComponent();
            }
        }
        builder.CloseElement();

        builder.CloseElement();

        // Rendered whenever the guard passes, but shown only while _showMap is true.
        builder.OpenComponent<Maps.EditPropertyMap>(39);
        builder.AddComponentParameter(40, "EditingPropertyDto", CurrentEditingPropertyLocation);
        builder.AddComponentParameter(41, "EditingPropertyDtoChanged", EventCallback.Factory.Create<PropertyLocationDto>(this, CurrentEditingPropertyLocationChanged));
        builder.AddComponentParameter(42, "CreatingStartLocationDto", startLocation);
        builder.AddComponentParameter(43, "IsVisible", _showMap);
        builder.AddComponentParameter(44, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _showMap = value));
        builder.CloseComponent();
    }

    public bool IsValid()
    {
        return CurrentEditingPropertyLocation != null;
    }

    private void SetBoundaryClicked()
    {
        // Only opens the editor; closing comes back through the IsVisibleChanged callback.
        _showMap = true;
    }

    private void UpdateBoundaryForProperty(long? propertyId)
    {
        // The returned task isn't awaited, so the Property setter returns before the boundary has
        // loaded.
        InvokeAsync(async () => await UpdateBoundaryForPropertyAsync(propertyId));
    }

    private async Task UpdateBoundaryForPropertyAsync(long? propertyId)
    {
        // With no property ID the boundary becomes null, so IsValid() stays false until one is set.
        if (!propertyId.HasValue)
        {
            CurrentEditingPropertyLocation = null;
            return;
        }

        // Whatever GetBoundary returns, including null, replaces the current boundary.
        CurrentEditingPropertyLocation = await PropertyService.GetBoundary(propertyId.Value);
        _showMapPreview = true;
        // Needed because this runs outside an event callback, so no re-render would otherwise
        // follow the fetch.
        StateHasChanged();
    }

    private async Task CurrentEditingPropertyLocationChanged(PropertyLocationDto obj)
    {
        // Storing the boundary makes IsValid true and makes later renders pass null start
        // locations.
        CurrentEditingPropertyLocation = obj;
        _showMapPreview = true;

        // The preview may not have been rendered yet; when it has not, it fits the boundary on
        // its first render.
        if (_propertyMapPreview != null)
        {
            await _propertyMapPreview.SetMapCenterAndZoomToProperty();
        }
    }
}
