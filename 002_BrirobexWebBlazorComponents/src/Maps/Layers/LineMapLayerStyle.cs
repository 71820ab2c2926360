/*
 * Line paint settings, with opacity defaulting to 1.0 and width to 2.0. Copy returns a separate
 * object holding all three values.
 */
namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed class LineMapLayerStyle
{
    public string? Color { get; set; }
    public double Opacity { get; set; } = 1.0;
    public double Width { get; set; } = 2.0;

    public LineMapLayerStyle Copy()
    {
        return new LineMapLayerStyle
        {
            Color = Color,
            Opacity = Opacity,
            Width = Width
        };
    }
}
