/*
 * Mirrors each ShapeMapLayer onto a Mapbox map through the interop wrapper as one GeoJSON data
 * source plus three Mapbox layers: a polygon fill, a line layer for line strings and polygon
 * outlines, and a transparent wide line layer that serves as a hover target. AddLayer builds these
 * and subscribes to the layer's feature, feature-state and style events. RemoveLayer unsubscribes
 * and tears them down. The event handlers push changes fire-and-forget, and style changes are
 * diffed against a stored copy so only changed paint properties are resent. AddLayer must
 * therefore run before a layer raises style events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Brirobex.WebBlazor.Components.Maps.Layers;
using GeoJSON.Net;
using GeoJSON.Net.Feature;

namespace Brirobex.WebBlazor.Components.Maps.LayerManagers;

internal sealed class MapboxShapeLayerManager : ILayerManager
{
    /// <summary>
    /// Baseline style per layer instance, as last sent to the map. It is stored as a copy, so
    /// mutating the layer's Style object in place cannot also move the baseline and hide the change
    /// from the diff in OnStyleChangedAsync.
    /// </summary>
    private readonly Dictionary<MapLayer, ShapeMapLayerStyle> _currentStyles;
    private MapboxInteropWrapper _map;

    public MapboxShapeLayerManager(MapboxInteropWrapper map)
    {
        _map = map;
        _currentStyles = new Dictionary<MapLayer, ShapeMapLayerStyle>();
    }

    public async Task AddLayer(MapLayer layer)
    {
        // Other layer types are silently ignored, so every map layer can be offered to this
        // manager.
        if (layer is not ShapeMapLayer shapeMapLayer)
        {
            return;
        }

        // Records the baseline before events are wired, so the first style change has something to
        // compare against.
        _currentStyles[shapeMapLayer] = shapeMapLayer.Style.Copy();

        // The source has to exist before any layer that names it can be added. Features are
        // snapshotted into a list at this moment.
        await _map.AddGeoJsonDataSource(DataSourceId(shapeMapLayer.Id), new FeatureCollection(shapeMapLayer.Features.ToList()));
            
        // Filtered to polygons only. Its opacity is an expression over feature state, so selection
        // and hover need no repaint from here.
        var fillLayer = new MapboxFillLayer
        {
            Id = FillLayerId(shapeMapLayer.Id),
            Source = DataSourceId(shapeMapLayer.Id),
            Paint = new MapboxFillPaint
            {
                FillColor = FillColor(shapeMapLayer.Style),
                FillOpacity = FillOpacity(shapeMapLayer.Style),
            },
            Filter = MapboxFilters.GeometryType(GeoJSONObjectType.Polygon),
        };
            
        await _map.AddLayer(fillLayer);
            
        // Has no filter, so it draws line strings and polygon outlines alike. LineWidth tells the
        // two apart.
        var lineLayer = new MapboxLineLayer
        {
            Id = LineLayerId(shapeMapLayer.Id),
            Source = DataSourceId(shapeMapLayer.Id),
            Paint = new MapboxLinePaint
            {
                LineColor = LineColor(shapeMapLayer.Style),
                LineOpacity = shapeMapLayer.Style.LineOpacity,
                LineWidth = LineWidth(shapeMapLayer.Style),
            },
            Layout = new MapboxLineLayout
            {
                LineCap = "round",
                LineJoin = "round",
            },
        };
            
        await _map.AddLayer(lineLayer);

        // Fully transparent and 10 wide, restricted to line strings. It widens the area the hover
        // effect reacts to without drawing anything.
        var linePaddingForSelectionLayer = new MapboxLineLayer
        {
            Id = LineSelectionPaddingLayerId(shapeMapLayer.Id),
            Source = DataSourceId(shapeMapLayer.Id),
            Paint = new MapboxLinePaint
            {
                LineColor = "#000",
                LineOpacity = 0,
                LineWidth = 10,
            },
            Filter = MapboxFilters.GeometryType(GeoJSONObjectType.LineString),
        };
            
        await _map.AddLayer(linePaddingForSelectionLayer);
            
        // Hover is attached to the fill and padding layers, not to the visible line layer.
        if (shapeMapLayer.Style.Hoverable)
        {
            await _map.AddHoverEffect(FillLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
            await _map.AddHoverEffect(LineSelectionPaddingLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
        }

        // Removing the handlers first keeps a repeated AddLayer of the same layer from subscribing
        // twice. In C#, removing a handler that was never added does nothing.
        shapeMapLayer.FeaturesChanged -= OnFeaturesChanged;
        shapeMapLayer.FeatureStateChanged -= OnFeatureStateChanged;
        shapeMapLayer.StyleChanged -= OnStyleChanged;
            
        shapeMapLayer.FeaturesChanged += OnFeaturesChanged;
        shapeMapLayer.FeatureStateChanged += OnFeatureStateChanged;
        shapeMapLayer.StyleChanged += OnStyleChanged;
    }

    public async Task RemoveLayer(MapLayer layer)
    {
        if (layer is not ShapeMapLayer shapeMapLayer)
        {
            return;
        }

        // Unsubscribing first stops further events from targeting ids that are about to disappear.
        shapeMapLayer.FeaturesChanged -= OnFeaturesChanged;
        shapeMapLayer.FeatureStateChanged -= OnFeatureStateChanged;
        shapeMapLayer.StyleChanged -= OnStyleChanged;

        // Layers go before their source, since Mapbox refuses to remove a source still used by
        // layers.
        await _map.RemoveLayer(FillLayerId(shapeMapLayer.Id));
        await _map.RemoveLayer(LineLayerId(shapeMapLayer.Id));
        await _map.RemoveLayer(LineSelectionPaddingLayerId(shapeMapLayer.Id));
        await _map.RemoveDataSource(DataSourceId(shapeMapLayer.Id));
        _currentStyles.Remove(shapeMapLayer);
    }

    /// <summary>
    /// Ids are derived by suffix, e.g. layer "parcels" gives "parcels_data", "parcels_fill",
    /// "parcels_line" and "parcels_line_selection". Two layers sharing an Id would therefore
    /// collide.
    /// </summary>
    private static string DataSourceId(string layerId) => layerId + "_data";

    private static string FillLayerId(string layerId) => layerId + "_fill";

    private static string LineLayerId(string layerId) => layerId + "_line";

    private static string LineSelectionPaddingLayerId(string layerId) => layerId + "_line_selection";

    private static object FillOpacity(ShapeMapLayerStyle style)
    {
        // Base FillOpacity, with the selected and hover opacities tied to those feature-state
        // flags, passed in that order.
        return MapboxExpressions.OpacityForState(style.FillOpacity,
            ("selected", style.SelectedFillOpacity),
            ("hover", style.HoverFillOpacity)
        );
    }

    private static object FillColor(ShapeMapLayerStyle style)
    {
        // A non-null expression wins over the plain colour. The cast to object lets ?? combine the
        // two differing types.
        return (object)style.FillColorExpression ?? style.FillColor;
    }

    private static object LineWidth(ShapeMapLayerStyle style)
    {
        // Falls back to LineWidth. Polygons get OutlineWidth, and features whose "selected" state
        // is true get SelectedLineWidth. A missing state reads as false, and the polygon test is
        // listed first.
        return MapboxExpressions.Case(style.LineWidth,
            (MapboxExpressions.IsGeometryType(GeoJSONObjectType.Polygon), style.OutlineWidth),
            (MapboxExpressions.Boolean(MapboxExpressions.GetFeatureState("selected"), false), style.SelectedLineWidth)
        );
    }

    private static object LineColor(ShapeMapLayerStyle style)
    {
        return (object)style.LineColorExpression ?? style.LineColor;
    }

    private void OnFeaturesChanged(object sender, FeaturesChangedEventArgs args)
    {
        if (sender is not ShapeMapLayer shapeMapLayer)
        {
            return;
        }

        // Event handlers are synchronous, so the map update is started without awaiting it.
        OnFeaturesChangedAsync(shapeMapLayer, args)
            .FireForgetSafely();
    }

    private async Task OnFeaturesChangedAsync(ShapeMapLayer shapeMapLayer, FeaturesChangedEventArgs args)
    {
        // Replaces the whole source data with the new feature list, not a delta.
        await _map.SetGeoJsonDataSource(DataSourceId(shapeMapLayer.Id), new FeatureCollection(args.Features));
    }

    private void OnFeatureStateChanged(object sender, FeaturePropertyChangedEventArgs args)
    {
        if (sender is not ShapeMapLayer shapeMapLayer)
        {
            return;
        }

        OnFeatureStateChangedAsync(shapeMapLayer, args)
            .FireForgetSafely();
    }

    private async Task OnFeatureStateChangedAsync(ShapeMapLayer shapeMapLayer, FeaturePropertyChangedEventArgs args)
    {
        // Applies the property to the feature by its id within this layer's source, which drives
        // the state-based expressions above.
        await _map.SetFeatureState(args.Feature.Id, DataSourceId(shapeMapLayer.Id), args.Property);
    }

    private void OnStyleChanged(object sender, EventArgs e)
    {
        if (sender is not ShapeMapLayer shapeMapLayer)
        {
            return;
        }

        OnStyleChangedAsync(shapeMapLayer)
            .FireForgetSafely();
    }

    private async Task OnStyleChangedAsync(ShapeMapLayer shapeMapLayer)
    {
        // The dictionary indexer throws if the layer was never added here or was already removed.
        var oldStyle = _currentStyles[shapeMapLayer];

        // Each check covers every style value feeding one paint property, so only properties whose
        // inputs changed are resent.
        if (shapeMapLayer.Style.FillColorExpression != oldStyle.FillColorExpression ||
            shapeMapLayer.Style.FillColor != oldStyle.FillColor)
        {
            await _map.SetLayerPaintProperty(FillLayerId(shapeMapLayer.Id), "fill-color", FillColor(shapeMapLayer.Style));
        }

        if (shapeMapLayer.Style.FillOpacity != oldStyle.FillOpacity ||
            shapeMapLayer.Style.HoverFillOpacity != oldStyle.HoverFillOpacity ||
            shapeMapLayer.Style.SelectedFillOpacity != oldStyle.SelectedFillOpacity)
        {
            await _map.SetLayerPaintProperty(FillLayerId(shapeMapLayer.Id), "fill-opacity", FillOpacity(shapeMapLayer.Style));
        }

        if (shapeMapLayer.Style.LineColorExpression != oldStyle.LineColorExpression ||
            shapeMapLayer.Style.LineColor != oldStyle.LineColor)
        {
            await _map.SetLayerPaintProperty(LineLayerId(shapeMapLayer.Id), "line-color",
                LineColor(shapeMapLayer.Style));
        }

        if (shapeMapLayer.Style.LineOpacity != oldStyle.LineOpacity)
        {
            await _map.SetLayerPaintProperty(LineLayerId(shapeMapLayer.Id), "line-opacity",
                shapeMapLayer.Style.LineOpacity);
        }

        if (shapeMapLayer.Style.LineWidth != oldStyle.LineWidth ||
            shapeMapLayer.Style.OutlineWidth != oldStyle.OutlineWidth ||
            shapeMapLayer.Style.SelectedLineWidth != oldStyle.SelectedLineWidth)
        {
            await _map.SetLayerPaintProperty(LineLayerId(shapeMapLayer.Id), "line-width",
                LineWidth(shapeMapLayer.Style));
        }

        // Toggles hover on both targets together, matching what AddLayer set up.
        if (shapeMapLayer.Style.Hoverable != oldStyle.Hoverable)
        {
            if (shapeMapLayer.Style.Hoverable)
            {
                await _map.AddHoverEffect(FillLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
                await _map.AddHoverEffect(LineSelectionPaddingLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
            }
            else
            {
                await _map.RemoveHoverEffect(FillLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
                await _map.RemoveHoverEffect(LineSelectionPaddingLayerId(shapeMapLayer.Id), DataSourceId(shapeMapLayer.Id));
            }
        }
            
        // The baseline moves only after all updates succeed. If one throws, the old baseline stays
        // and the next change re-sends the differences.
        _currentStyles[shapeMapLayer] = shapeMapLayer.Style.Copy();
    }
}
