using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Maps;
/// <summary>
/// Map with markers that can be clicked and dragged; both events identify the marker by the id
/// given when it was added.
/// </summary>
public interface IMapWithInteractiveMarkers : IBaseMap
{    
    EventCallback<string> MarkerClicked { get; set; }
    /// <summary>
    /// Event fired when a marker is dragged, function takes markerId, new longtitue and latitude
    /// </summary>
    Func<double, double, string, Task>? MarkerDragged { get; set; }    
}
