/*
 * Event data naming one feature and the GeoJSON property whose state changed.
 */
using GeoJSON.Net.Feature;

namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed record FeaturePropertyChangedEventArgs(Feature Feature, GeoJsonProperty Property);
