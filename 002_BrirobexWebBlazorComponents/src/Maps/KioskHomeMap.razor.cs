/*
 * Renders a read-only kiosk map of one property. While the property boundary is loading, it shows
 * a full-viewport skeleton. After that, it shows a MapboxMap with Enabled false, followed by a
 * skeleton container. OnInitializedAsync uses PropertyId and AuthCode to fetch the boundary and
 * the locations of interest. It then fills three layers and hands them to the map as one new list.
 * The layers are the boundary shapes, the area shapes outlined by each feature's "color" property,
 * and HTML marker labels. When the map raises Loaded, OnMapLoaded fits the view to the boundary's
 * padded bounding box.
 */
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Geography;
using Brirobex.WebBlazor.Components.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Maps.Layers;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Maps;

public class KioskHomeMap : ComponentBase
{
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
    
    private readonly ShapeMapLayer _locationOfInterestShapeLayer = new("loi_shapes")
    {
        Style = new ShapeMapLayerStyle
        {
            FillColor = "#000000",
            LineColorExpression = InteropWrappers.Mapbox.MapboxExpressions.GetProperty("color")
        }
    };

    private readonly MarkerMapLayer _locationOfInterestLabelsLayer = new("loi_labels")
    {
        Anchor = MarkerAnchor.Center
    };

    /// <summary>
    /// Replaced as a whole in OnInitializedAsync rather than filled in place. MapboxMap's Layers
    /// setter only acts when the sequence it receives differs from its current one.
    /// </summary>
    private List<MapLayer> _mapLayers = new();
    
    private MapboxMap? _map;
    private PropertyLocationDto? _propertyLocation;
    
    [Parameter]
    public long PropertyId { get; set; }
    
    [Parameter]
    public string AuthCode { get; set; } = null!;
    
    [Inject]
    private HtmlRenderer HtmlRenderer { get; set; } = null!;
    
    [Inject]
    private IKioskContentService KioskContentService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // _propertyLocation is only set in OnInitializedAsync, so MapboxMap is not created until
        // the boundary data exists. OnMapLoaded relies on this when it uses _propertyLocation!.
        if (_propertyLocation != null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "map-height-container");
            builder.OpenComponent<MapboxMap>(3);
            builder.AddComponentParameter(4, "Layers", _mapLayers);
            builder.AddComponentParameter(5, "Enabled", false);
            builder.AddComponentParameter(6, "Loaded", EventCallback.Factory.Create(this, OnMapLoaded));
            // The captured instance is what OnMapLoaded calls MoveToBoundingBox on.
            builder.AddComponentReferenceCapture(7, value => _map = (MapboxMap)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n    ");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "skeleton-container");
            builder.OpenComponent<MudSkeleton>(12);
            builder.AddComponentParameter(13, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(14, "Height", "100%");
            builder.AddComponentParameter(15, "Width", "100%");
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<MudSkeleton>(16);
        builder.AddComponentParameter(17, "SkeletonType", SkeletonType.Rectangle);
        builder.AddComponentParameter(18, "Height", "100vh");
        builder.AddComponentParameter(19, "Width", "100vw");
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _propertyLocation = await KioskContentService.GetPropertyBoundary(PropertyId, AuthCode);

        var locationsOfInterest = await KioskContentService.GetLocationOfInterestModels(PropertyId, AuthCode);
        // Called per label feature. It finds the location of interest whose LabelFeatures contain
        // that feature and renders LocationOfInterestAreaLabel with that model's Name and Color.
        // The result is returned as an HTML string. When no model matches, both parameters are
        // null.
        _locationOfInterestLabelsLayer.HtmlFunc = async f =>
        {
            // HtmlRenderer requires its rendering to run on its own Dispatcher, so the whole
            // lookup and render is marshalled there.
            return await HtmlRenderer.Dispatcher.InvokeAsync(async () =>
            {
                var model = locationsOfInterest.FirstOrDefault(l => l.Location.LabelFeatures.Contains(f));
                var dictionary = new Dictionary<string, object?>
                {
                    { "Name", model?.Name },
                    { "Color", model?.Color }
                };
                var parameters = ParameterView.FromDictionary(dictionary);
                var output = await HtmlRenderer.RenderComponentAsync<LocationOfInterestAreaLabel>(parameters);
                return output.ToHtmlString();
            });
        };

        // Each boundary feature is rebuilt from its geometry alone, with a fresh id of
        // "property_boundary_" plus a new Guid. This keeps ids distinct when several features
        // share the layer.
        _boundaryLayer.AddFeatures(_propertyLocation.GeoFence.Features.Select(f =>
                new Feature(f.Geometry, id: "property_boundary_" + Guid.NewGuid().ToString())).ToList());
        // Areas and their labels go into separate layers: shapes are drawn by the shape layer, and
        // labels become HTML markers anchored at their centre.
        _locationOfInterestShapeLayer.AddFeatures(locationsOfInterest.SelectMany(f => f.Location.Features).ToList());
        _locationOfInterestLabelsLayer.AddFeatures(locationsOfInterest.SelectMany(f => f.Location.LabelFeatures).ToList());
        
        _mapLayers = new List<MapLayer>
        {
            _boundaryLayer,
            _locationOfInterestShapeLayer,
            _locationOfInterestLabelsLayer
        };
    }
    
    private async Task OnMapLoaded()
    {
        // The box spans every boundary geometry, so a property made of several polygons is framed
        // as a whole.
        var boundingBox = BoundingBox.FromGeometries(_propertyLocation!.GeoFence.Features.Select(f => f.Geometry));
        // Padded by 0.2 before the move.
        boundingBox.Pad(0.2);
        await _map!.MoveToBoundingBox(boundingBox);
    }
}
