/*
 * Base layer type holding an id that is set once in the constructor.
 */
namespace Brirobex.WebBlazor.Components.Maps.Layers;

public abstract class MapLayer
{
    public string Id { get; }

    protected MapLayer(string id)
    {
        Id = id;
    }
}
