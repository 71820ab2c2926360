/*
 * A feature layer whose features are drawn as HTML markers. HtmlFunc builds markup for each
 * feature and takes precedence; otherwise the shared Html string is used. Anchor sets how each
 * marker is placed.
 */
using GeoJSON.Net.Feature;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed class MarkerMapLayer : FeatureMapLayer
{
    public MarkerAnchor Anchor { get; set; }
    public string? Html { get; set; }
    public Func<Feature, Task<string>>? HtmlFunc { get; set; }

    public MarkerMapLayer(string id) : base(id)
    {
    }
}
