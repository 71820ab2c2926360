/*
 * Pairs a symbol Name with a Url, with no JSON attribute on either.
 */
using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

public sealed class MapboxSymbol
{
    public string? Name { get; set; }
    
    public string? Url { get; set; }
}
