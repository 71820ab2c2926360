using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Maps;

/// <summary>
/// A map drawn in the browser, as the map components drive it: set up once with Init, then
/// sources, layers, markers, popups and editable features are added and removed by id. The
/// callbacks report what the user does on the map. The editors cast it to
/// IMapWithEditableFeatures, so it is one.
/// </summary>
public interface IMap : IMapWithEditableFeatures, IMapWithInteractiveMarkers
{
    EventCallback<(double lat, double lng, List<string> featureIds)> MapClickedWithFeatures { get; set; }

    /// <summary>
    /// Without a zoom the map keeps its zoom level.
    /// </summary>
    new Task FlyTo(double latitude, double longitude, double? zoom = null);

    /// <summary>
    /// Without an image path the marker is drawn by its classes alone.
    /// </summary>
    new Task AddMarker(double latitude, double longitude, string id, string classNames, string markerImagePath = null,
        bool draggable = false);
}
