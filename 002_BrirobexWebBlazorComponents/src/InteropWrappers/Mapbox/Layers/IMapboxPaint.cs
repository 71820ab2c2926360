namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;

/// <summary>
/// Marks the classes that hold the paint block of a layer.
/// </summary>
public interface IMapboxPaint
{
}
