/*
 * Builds every map data-source and layer id from one base id by adding fixed suffixes: base
 * "roads" gives "roads_data", "roads_fill" and "roads_filter_fill".
 */
namespace Brirobex.WebBlazor.Components.Models.Maps;

internal readonly struct FeatureLayerId(string id)
{
    public string Id => id;
    
    public string DataSourceId => id + "_data";
    public string FillLayerId => id + "_fill";
    public string OutlineLayerId => id + "_outline";
    
    public string FilterFillLayerId => FilterLayerId + "_fill";
    public string FilterOutlineLayerId => FilterLayerId + "_outline";
    
    private string FilterLayerId => id + "_filter";
}
