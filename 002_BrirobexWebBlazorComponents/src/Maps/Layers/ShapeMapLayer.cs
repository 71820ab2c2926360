/*
 * A feature layer with a shape style. The constructor can adjust the default style, and
 * UpdateStyle edits it in place before raising StyleChanged.
 */
namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed class ShapeMapLayer : FeatureMapLayer
{
    public ShapeMapLayerStyle Style { get; init; } = new();

    public event EventHandler? StyleChanged;

    public ShapeMapLayer(string id, Action<ShapeMapLayerStyle>? updateStyleAction = null) : base(id)
    {
        updateStyleAction?.Invoke(Style);
    }

    public void UpdateStyle(Action<ShapeMapLayerStyle> updateAction)
    {
        updateAction(Style);
        StyleChanged?.Invoke(this, EventArgs.Empty);
    }
}
