/*
 * Mirrors a line layer onto the Mapbox map. AddLayer creates a GeoJSON data source and a line
 * layer that reads from it, then subscribes to the layer's events, and RemoveLayer undoes both. A
 * feature change replaces the whole source, and a feature state change is set on the source for
 * one feature. A style change is compared against the snapshot in _currentStyles, so only the
 * paint properties that differ are sent.
 */
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Brirobex.WebBlazor.Components.Maps.Layers;
using GeoJSON.Net.Feature;

namespace Brirobex.WebBlazor.Components.Maps.LayerManagers;

internal sealed class MapboxLineLayerManager : ILayerManager
{
    private MapboxInteropWrapper _map;

    /// <summary>
    /// Holds the style each layer had when it was last sent to the map, keyed by the layer object.
    /// UpdateStyle edits Style in place, so this snapshot is the only record of the old values.
    /// </summary>
    private readonly Dictionary<MapLayer, LineMapLayerStyle> _currentStyles;

    public MapboxLineLayerManager(MapboxInteropWrapper map)
    {
        _map = map;
        _currentStyles = new Dictionary<MapLayer, LineMapLayerStyle>();
    }

    public async Task AddLayer(MapLayer layer)
    {
        if (layer is not LineMapLayer lineMapLayer)
        {
            return;
        }

        // Store a copy, not Style itself: if both sides were the same object, OnStyleChangedAsync
        // could never see a difference.
        _currentStyles[lineMapLayer] = lineMapLayer.Style.Copy();

        // Add data source
        await _map.AddGeoJsonDataSource(DataSourceId(lineMapLayer.Id), new FeatureCollection(lineMapLayer.Features.ToList()));

        // Add line layer
        var mapboxLineLayer = new MapboxLineLayer
        {
            Id = LineLayerId(lineMapLayer.Id),
            Source = DataSourceId(lineMapLayer.Id),
            Paint = new MapboxLinePaint
            {
                LineColor = lineMapLayer.Style.Color,
                LineOpacity = lineMapLayer.Style.Opacity,
                LineWidth = lineMapLayer.Style.Width
            },
        };
        await _map.AddLayer(mapboxLineLayer);
        
        // Removing each handler before adding it keeps one subscription per handler. Removing a
        // handler that was never attached does nothing, so calling AddLayer twice does not make
        // events fire twice.
        lineMapLayer.FeaturesChanged -= OnFeaturesChanged;
        lineMapLayer.FeatureStateChanged -= OnFeatureStateChanged;
        lineMapLayer.StyleChanged -= OnStyleChanged;
        lineMapLayer.FeaturesChanged += OnFeaturesChanged;
        lineMapLayer.FeatureStateChanged += OnFeatureStateChanged;
        lineMapLayer.StyleChanged += OnStyleChanged;
    }

    public async Task RemoveLayer(MapLayer layer)
    {
        if (layer is not LineMapLayer lineMapLayer)
        {
            return;
        }

        lineMapLayer.FeaturesChanged -= OnFeaturesChanged;
        lineMapLayer.FeatureStateChanged -= OnFeatureStateChanged;
        lineMapLayer.StyleChanged -= OnStyleChanged;
        _currentStyles.Remove(lineMapLayer);

        // The line layer reads from the data source, so the layer goes first and the source after
        // it.
        await _map.RemoveLayer(LineLayerId(lineMapLayer.Id));
        await _map.RemoveDataSource(DataSourceId(lineMapLayer.Id));
    }

    /// <summary>
    /// A layer id of "roads" gives "roads_data" here and "roads_line" from LineLayerId. Adding and
    /// removing must use the same helpers to reach the same map objects.
    /// </summary>
    private static string DataSourceId(string layerId) => $"{layerId}_data";

    private static string LineLayerId(string layerId) => $"{layerId}_line";

    private void OnFeaturesChanged(object? sender, FeaturesChangedEventArgs args)
    {
        if (sender is not LineMapLayer lineMapLayer)
        {
            return;
        }

        // The returned task is not awaited here.
        OnFeaturesChangedAsync(lineMapLayer, args).FireForgetSafely();
    }

    private async Task OnFeaturesChangedAsync(LineMapLayer lineMapLayer, FeaturesChangedEventArgs args)
    {
        // Sends the full args.Features list, replacing the source data rather than applying the
        // added and removed lists.
        await _map.SetGeoJsonDataSource(DataSourceId(lineMapLayer.Id), new FeatureCollection(args.Features));
    }

    private void OnFeatureStateChanged(object? sender, FeaturePropertyChangedEventArgs args)
    {
        if (sender is not LineMapLayer lineMapLayer)
        {
            return;
        }

        OnFeatureStateChangedAsync(lineMapLayer, args).FireForgetSafely();
    }

    private async Task OnFeatureStateChangedAsync(LineMapLayer lineMapLayer, FeaturePropertyChangedEventArgs args)
    {
        await _map.SetFeatureState(args.Feature.Id!, DataSourceId(lineMapLayer.Id), args.Property);
    }

    private void OnStyleChanged(object? sender, EventArgs e)
    {
        if (sender is not LineMapLayer lineMapLayer)
        {
            return;
        }

        OnStyleChangedAsync(lineMapLayer).FireForgetSafely();
    }

    private async Task OnStyleChangedAsync(LineMapLayer lineMapLayer)
    {
        // Compares each paint property with the snapshot. For example, if only Width went from 2.0
        // to 4.0, a single "line-width" call is made.
        LineMapLayerStyle currentStyle = _currentStyles[lineMapLayer];

        if (lineMapLayer.Style.Color != currentStyle.Color)
        {
            await _map.SetLayerPaintProperty(LineLayerId(lineMapLayer.Id), "line-color", lineMapLayer.Style.Color);
        }

        if (lineMapLayer.Style.Opacity != currentStyle.Opacity)
        {
            await _map.SetLayerPaintProperty(LineLayerId(lineMapLayer.Id), "line-opacity", lineMapLayer.Style.Opacity);
        }

        if (lineMapLayer.Style.Width != currentStyle.Width)
        {
            await _map.SetLayerPaintProperty(LineLayerId(lineMapLayer.Id), "line-width", lineMapLayer.Style.Width);
        }

        // The snapshot is refreshed after the calls, so the next StyleChanged compares against
        // what was just sent.
        _currentStyles[lineMapLayer] = lineMapLayer.Style.Copy();
    }
}
