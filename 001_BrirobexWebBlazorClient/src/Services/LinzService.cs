/*
 * Fetches boundary polygons around a latitude and longitude as GeoJSON features, and shows an info
 * snackbar when none are found.
 */
using GeoJSON.Net.Feature;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Client.Services;

public class LinzService : ILinzService
{
    private readonly IHttpService _httpService;
    private readonly ISnackbar _snackbar;

    public LinzService(IHttpService httpService, ISnackbar snackbar)
    {
        _httpService = httpService;
        _snackbar = snackbar;
    }
    
    public async Task<FeatureCollection> GetPolygonsForPoint(double lat, double lng)
    {
        // Invariant formatting keeps a dot as the decimal separator, so -41.5 stays "-41.5" in any
        // culture.
        var response = await _httpService.Get<FeatureCollection>(
            FormattableString.Invariant($"linz/boundary?lat={lat}&lng={lng}")
        );

        // A null response, null content, null feature list or empty list all show the message and
        // return null.
        if (response?.Content?.Features?.Any() != true)
        {
            _snackbar.Add(Resource.NoBoundaryFoundForThatLocation, Severity.Info);
            
            return null;
        }

        return response.Content;
    }
}
