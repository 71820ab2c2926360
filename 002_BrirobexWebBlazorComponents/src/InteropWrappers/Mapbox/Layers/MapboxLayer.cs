using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

public class MapboxLayer
{
    /// <summary>
    /// An arbitrary string to use to reference the layer from other functions (remove reset all of those) 
    /// </summary>
    [JsonProperty("id")]
    public string? Id { get; set; }
    
    /// <summary>
    /// Specifies the rendering type for this layer.
    /// Supported values: background, circle, fill, fill-extrusion, heatmap, hillshade, line, raster, symbol
    /// </summary>
    [JsonProperty("type")]
    public string? Type { get; set; }
    
    /// <summary>
    /// The source for this layer. All layers except Background layers require this property.
    /// </summary>
    [JsonProperty("source")]
    public string? Source { get; set; }
    
    /// <summary>
    /// Filter expression as nested lists; left out when null, so every feature in the source is
    /// drawn.
    /// </summary>
    [JsonProperty("filter", NullValueHandling = NullValueHandling.Ignore)]
    public List<object>? Filter { get; set; }
}
