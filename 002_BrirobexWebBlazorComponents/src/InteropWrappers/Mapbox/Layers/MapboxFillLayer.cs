using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

/// <summary>
/// Sets Type to "fill" so it serialises as a fill layer without the caller naming the type.
/// </summary>
internal sealed class MapboxFillLayer : MapboxLayer
{
    public MapboxFillLayer() : base()
    {
        this.Type = "fill";
    }

    /// <summary>
    /// Left out of the JSON when null, so the engine's default paint applies.
    /// </summary>
    [JsonProperty("paint", NullValueHandling = NullValueHandling.Ignore)]
    public MapboxFillPaint? Paint { get; set; }
}

/// <summary>
/// Each property is object so it can hold either a constant or an expression array.
/// </summary>
internal sealed class MapboxFillPaint : IMapboxPaint
{
    /// <summary>
    /// The fill color of the polygon to be rendered, you can set to a string of a key in the dataSource object that
    /// will have a boolean value `display_isLayerSelected`
    /// i.e. ['case', ['==', ['get', 'display_isLayerSelected'], true], this.selectedFeatureColour, this.defaultFeatureColour]
    /// </summary>
    [JsonProperty("fill-color", NullValueHandling = NullValueHandling.Ignore)]
    public object? FillColor { get; set; }
    
    /// <summary>
    /// The opacity of the fill color of the polygon to be rendered, you can set to a string of a key in the dataSource object that
    /// will have a boolean value `display_isLayerSelected`
    /// i.e. ['case', ['==', ['get', 'display_isLayerSelected'], true], 1, 0.5]
    /// </summary>
    [JsonProperty("fill-opacity", NullValueHandling = NullValueHandling.Ignore)]
    public object? FillOpacity { get; set; }
}
