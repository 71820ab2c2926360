/*
 * A feature layer with a line style. UpdateStyle edits that style in place and then raises
 * StyleChanged, so listeners must keep their own copy to detect what changed.
 */
namespace Brirobex.WebBlazor.Components.Maps.Layers;

public sealed class LineMapLayer : FeatureMapLayer
{
    public LineMapLayerStyle Style { get; init; } = new();

    public event EventHandler? StyleChanged;

    public LineMapLayer(string id, Action<LineMapLayerStyle>? updateStyleAction = null) : base(id)
    {
        updateStyleAction?.Invoke(Style);
    }

    public void UpdateStyle(Action<LineMapLayerStyle> updateAction)
    {
        updateAction(Style);
        StyleChanged?.Invoke(this, EventArgs.Empty);
    }
}
