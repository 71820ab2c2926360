/*
 * Fill, outline, hover and selection settings for a shape layer, each with a default value.
 * Optional expression lists sit beside the plain fill and line colors. Copy transfers every
 * setting to a new object.
 */
namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed class ShapeMapLayerStyle
{
    public string? FillColor { get; set; }
    public double FillOpacity { get; set; } = 0.25;
    public List<object>? FillColorExpression { get; set; }

    public string? LineColor { get; set; }
    public double LineWidth { get; set; } = 2.0;
    public List<object>? LineColorExpression { get; set; }
    public double LineOpacity { get; set; } = 1.0;
    public double OutlineWidth { get; set; } = 1.0;

    public bool Hoverable { get; set; } = false;
    public double HoverFillOpacity { get; set; } = 0.3f;
    public double SelectedFillOpacity { get; set; } = 0.4f;
    public double SelectedLineWidth { get; set; } = 4.0;

    public ShapeMapLayerStyle Copy()
    {
        // The expression lists are copied by reference, so the copy shares the same List
        // instances. Changing a list's items therefore shows through both styles, while the
        // numeric and string values are independent.
        return new ShapeMapLayerStyle
        {
            FillColor = FillColor,
            FillColorExpression = FillColorExpression,
            FillOpacity = FillOpacity,
            LineColor = LineColor,
            LineColorExpression = LineColorExpression,
            LineWidth = LineWidth,
            LineOpacity = LineOpacity,
            OutlineWidth = OutlineWidth,
            Hoverable = Hoverable,
            HoverFillOpacity = HoverFillOpacity,
            SelectedFillOpacity = SelectedFillOpacity,
            SelectedLineWidth = SelectedLineWidth
        };
    }
}
