/*
 * Describes a line layer as JSON for the map. MapboxLineLayer fixes Type to "line" and carries
 * optional Paint and Layout objects. AddLayer serialises these with Newtonsoft, so the
 * JsonProperty names become the layer's keys, and a null property at either level is left out
 * rather than sent as null.
 */
using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

internal sealed class MapboxLineLayer : MapboxLayer
{
    public MapboxLineLayer() : base()
    {
        // This runs in the constructor, before any object initialiser, so an initialiser that also
        // sets Type would replace "line".
        Type = "line";
    }
    
    [JsonProperty("paint", NullValueHandling = NullValueHandling.Ignore)]
    public MapboxLinePaint? Paint { get; set; }
        
    [JsonProperty("layout", NullValueHandling = NullValueHandling.Ignore)]
    public MapboxLineLayout? Layout { get; set; }
}

public sealed class MapboxLineLayout
{
    /// <summary>
    /// The display of line endings.
    /// One of butt, round, square.
    /// </summary>
    [JsonProperty("line-cap", NullValueHandling = NullValueHandling.Ignore)]
    public object? LineCap { get; set; }
    
    /// <summary>
    /// The display of lines when joining.
    /// One of bevel, round, miter.
    /// </summary>
    [JsonProperty("line-join", NullValueHandling = NullValueHandling.Ignore)]
    public object? LineJoin { get; set; }
}

/// <summary>
/// Each property is typed object, so it takes either a plain value such as 2 or a colour string, or
/// a nested list expression like the case expression shown on the fill paint; Newtonsoft writes
/// whichever shape is given.
/// </summary>
internal sealed class MapboxLinePaint : IMapboxPaint
{
    [JsonProperty("line-color", NullValueHandling = NullValueHandling.Ignore)]
    public object? LineColor { get; set; }
    
    [JsonProperty("line-width", NullValueHandling = NullValueHandling.Ignore)]
    public object? LineWidth { get; set; }
    
    [JsonProperty("line-opacity", NullValueHandling = NullValueHandling.Ignore)]
    public object? LineOpacity { get; set; }
}
