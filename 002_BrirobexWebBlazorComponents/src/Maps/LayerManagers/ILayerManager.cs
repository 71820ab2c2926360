/*
 * Internal contract for adding a MapLayer to a map or removing it.
 */
using Brirobex.WebBlazor.Components.Maps.Layers;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Maps.LayerManagers;

internal interface ILayerManager
{
    Task AddLayer(MapLayer layer);
    Task RemoveLayer(MapLayer layer);
}
