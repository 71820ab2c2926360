/*
 * Event data carrying the full feature list, plus the features added and removed.
 */
using GeoJSON.Net;
using GeoJSON.Net.Feature;

namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed record FeaturesChangedEventArgs(List<Feature> Features, List<Feature> AddedFeatures, List<Feature> RemovedFeatures);
