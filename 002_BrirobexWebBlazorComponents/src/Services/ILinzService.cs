/*
 * Gets polygons at a latitude and longitude, or null.
 */
using GeoJSON.Net.Feature;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;
public interface ILinzService
{         
    Task<FeatureCollection?> GetPolygonsForPoint(double lat, double lng);
}
