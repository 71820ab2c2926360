/*
 * Describes a symbol layer. The constructor fixes Type to "symbol", and Layout and Paint are
 * separate nested objects that AddLayer serialises with Newtonsoft under their JsonProperty keys.
 * Reference-typed settings drop out when null. The int and double settings can only be dropped
 * through default-value handling, so a property without it is always written.
 */
using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

internal sealed class MapboxSymbolLayer : MapboxLayer
{
    public MapboxSymbolLayer() : base()
    {
        Type = "symbol";
    }
    
    [JsonProperty("layout", NullValueHandling = NullValueHandling.Ignore)]
    public MapboxSymbolLayout? Layout { get; set; }

    [JsonProperty("paint", NullValueHandling = NullValueHandling.Ignore)]
    public MapboxSymbolPaint? Paint { get; set; }
}

internal sealed class MapboxSymbolLayout
{
    [JsonProperty("symbol-placement", NullValueHandling = NullValueHandling.Ignore)]
    public string? SymbolPlacement { get; set; }
    
    /// <summary>
    /// The value type never serialises as null, so default-value handling is what leaves out an unset 0;
    /// text-size and icon-allow-overlap still send their defaults.
    /// </summary>
    [JsonProperty("symbol-spacing", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public int SymbolSpacing { get; set; }
    
    [JsonProperty("icon-allow-overlap", NullValueHandling = NullValueHandling.Ignore)]
    public bool IconAllowOverlap { get; set; }

    /// <summary>
    /// IconImage is typed object, so it takes either a fixed image name or an expression list. The
    /// null-value setting still removes it from the JSON when it is left unset.
    /// </summary>
    [JsonProperty("icon-image", NullValueHandling = NullValueHandling.Ignore)]
    public object IconImage { get; set; }
    
    /// <summary>
    /// As with symbol-spacing, an unset IconSize of 0.0 is left out of the JSON. This also means an
    /// explicit value of exactly 0 can never be sent.
    /// </summary>
    [JsonProperty("icon-size", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public double IconSize { get; set; }
    
    [JsonProperty("visibility", NullValueHandling = NullValueHandling.Ignore)]
    public string? Visibility { get; set; }
    
    [JsonProperty("text-field", NullValueHandling = NullValueHandling.Ignore)]
    public string? TextField { get; set; }
    
    [JsonProperty("text-size", NullValueHandling = NullValueHandling.Ignore)]
    public int TextSize { get; set; }
}

/// <summary>
/// IconOpacity is omitted from the JSON when null. When set, it takes either a number or an
/// expression list, like the paint properties of the other layers.
/// </summary>
internal sealed class MapboxSymbolPaint
{
    [JsonProperty("icon-opacity", NullValueHandling = NullValueHandling.Ignore)]
    public object IconOpacity { get; set; }
}
