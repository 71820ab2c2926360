/*
 * Asks the API to resolve an address, optionally near given coordinates, into a LocationDto, with
 * errors passed to the error service.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Services
{
    public class LocationService : ILocationService
    {
        private readonly IHttpService _httpService;
        private readonly IErrorService _errorService;

        public LocationService(
            IHttpService httpService,
            IErrorService errorService
        )
        {
            _httpService = httpService;
            _errorService = errorService;
        }
        
        public async Task<LocationDto> GetLocationFromAddress(string address, double? latitude, double? longitude)
        {
            // The address is URL-escaped, with null treated as empty. Null coordinates become
            // empty values, as in "latitude=&longitude=", and invariant formatting keeps dots as
            // decimal separators.
            var response = await _httpService.Get<LocationDto>(FormattableString.Invariant($"location?address={Uri.EscapeDataString(address ?? string.Empty)}&latitude={latitude}&longitude={longitude}"));
            _errorService.HandleAnyErrors(response);

            return response.Content;
        }
    }
}
