/*
 * Draws each Point feature of a marker layer as an HTML marker on the Mapbox map, with marker ids
 * built from the layer id and the feature id. AddLayer adds the markers and subscribes to
 * FeaturesChanged. RemoveLayer removes one marker per feature and unsubscribes. A change removes
 * the event's removed features first, then adds its added ones.
 */
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.Maps.Layers;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace Brirobex.WebBlazor.Components.Maps.LayerManagers;

internal sealed class MapboxMarkerLayerManager : ILayerManager
{
    private MapboxInteropWrapper _map;

    public MapboxMarkerLayerManager(MapboxInteropWrapper map)
    {
        _map = map;
    }

    public async Task AddLayer(MapLayer layer)
    {
        if (layer is not MarkerMapLayer markerMapLayer)
        {
            return;
        }

        // Add markers
        foreach (Feature feature in markerMapLayer.Features)
        {
            // Only Point geometries get a marker; all other features are skipped.
            if (feature.Geometry is not Point point)
            {
                continue;
            }

            // For each feature, HtmlFunc is used when it is set; otherwise Html is used and is
            // taken as non-null. Feature ids are taken as non-null too.
            await _map.AddMarker(
                MarkerId(markerMapLayer.Id, feature.Id!),
                point.Coordinates,
                markerMapLayer.HtmlFunc is not null ? await markerMapLayer.HtmlFunc(feature) : markerMapLayer.Html!,
                markerMapLayer.Anchor,
                false);
        }

        // Removing before adding keeps a single subscription even if AddLayer runs twice for the
        // same layer.
        markerMapLayer.FeaturesChanged -= OnFeaturesChanged;
        markerMapLayer.FeaturesChanged += OnFeaturesChanged;
    }

    public async Task RemoveLayer(MapLayer layer)
    {
        if (layer is not MarkerMapLayer markerMapLayer)
        {
            return;
        }
        
        foreach (Feature feature in markerMapLayer.Features)
        {
            await _map.RemoveMarker(MarkerId(markerMapLayer.Id, feature.Id!));
        }

        markerMapLayer.FeaturesChanged -= OnFeaturesChanged;
    }
    
    /// <summary>
    /// Layer "shops" with feature "42" gives "shops_marker_42". Feature ids must be unique within a
    /// layer, or their markers share an id.
    /// </summary>
    private static string MarkerId(string layerId, string featureId) => $"{layerId}_marker_{featureId}";
    
    private void OnFeaturesChanged(object? sender, FeaturesChangedEventArgs args)
    {
        if (sender is not MarkerMapLayer markerMapLayer)
        {
            return;
        }

        OnFeaturesChangedAsync(markerMapLayer, args).FireForgetSafely();
    }

    private async Task OnFeaturesChangedAsync(MarkerMapLayer markerMapLayer, FeaturesChangedEventArgs args)
    {
        // Removals run before additions. A feature listed in both, such as one replaced under the
        // same id, therefore ends with its new marker instead of being removed just after being
        // added.
        foreach (Feature feature in args.RemovedFeatures)
        {
            await _map.RemoveMarker(MarkerId(markerMapLayer.Id, feature.Id!));
        }

        foreach (Feature feature in args.AddedFeatures)
        {
            if (feature.Geometry is not Point point)
            {
                continue;
            }

            await _map.AddMarker(
                MarkerId(markerMapLayer.Id, feature.Id!),
                point.Coordinates,
                markerMapLayer.HtmlFunc is not null ? await markerMapLayer.HtmlFunc(feature) : markerMapLayer.Html!,
                markerMapLayer.Anchor,
                false);
        }
    }
}
