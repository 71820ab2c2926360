/*
 * Mapbox paint property names as constants, used as keys when fill and line layers set colour,
 * opacity or width.
 */
namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

public static class MapboxPaintProperties
{
    public const string FillColor = "fill-color";
    public const string FillOpacity = "fill-opacity";
    public const string LineColor = "line-color";
    public const string LineOpacity = "line-opacity";
    public const string LineWidth = "line-width";
}
