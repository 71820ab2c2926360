using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Maps;

/// <summary>
///  MapBox map with additional properties for identifying clicked features on the map
/// </summary>
public interface IMapWithInteractiveFeatures : IBaseMap
{    
    /// <summary>
    /// Return the click lat and long, and a list of any rendered features at that point
    /// </summary>
    EventCallback<(double ClickedLat, double ClickedLong, List<string> ClickedFeatureIds)> MapClickedWithFeatures { get; set; }   
}
