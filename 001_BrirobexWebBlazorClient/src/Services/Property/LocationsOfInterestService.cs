/*
 * Wraps the property locations-of-interest API, building every route from ApiRoutes with the
 * property id. The two reads pass the response to the error service and convert each
 * LocationOfInterestDto to a LocationOfInterestModel. Create and update instead turn the model
 * into a DTO and return the raw response, so the caller handles any errors.
 */
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property
{
    public class LocationsOfInterestService : ILocationsOfInterestService
    {
        private IHttpService _httpService;
        private IErrorService _errorService;

        public LocationsOfInterestService(IHttpService httpService, IErrorService errorService)
        {
            _httpService = httpService;
            _errorService = errorService;
        }

        /// <summary>
        /// Returns an empty list, never null, when the response has no content, so callers can
        /// iterate without a null check.
        /// </summary>
        public async Task<List<LocationOfInterestModel>> GetLocationsOfInterest(long propertyId)
        {
            var response = await _httpService.Get<List<LocationOfInterestDto>>(ApiRoutes.PropertyLocationsOfInterest.GetLocations(propertyId));
            _errorService.HandleAnyErrors(response);

            return response.Content?.Select(x => x.ToModel()).ToList() ?? new List<LocationOfInterestModel>();
        }

        /// <summary>
        /// Unlike the list read, this yields null when the response carries no content.
        /// </summary>
        public async Task<LocationOfInterestModel> GetLocationOfInterest(long propertyId, long locationOfInterestId)
        {
            var response = await _httpService.Get<LocationOfInterestDto>(ApiRoutes.PropertyLocationsOfInterest.GetLocation(propertyId, locationOfInterestId));
            _errorService.HandleAnyErrors(response);

            return response.Content?.ToModel();
        }

        /// <summary>
        /// The response is returned untouched and the error service is not called, so the caller
        /// must check it for errors.
        /// </summary>
        public async Task<Response<LocationOfInterestDto>> CreateLocationOfInterest(long propertyId, LocationOfInterestModel model)
        {
            var response = await _httpService.Post<LocationOfInterestDto>
                (ApiRoutes.PropertyLocationsOfInterest.CreateLocation(propertyId), model.ToCreateDto());
           
            return response;
        }

        public Task<bool> DeleteLocationOfInterest(long propertyId, long locationOfInterestId)
        {
            return _httpService.Delete(ApiRoutes.PropertyLocationsOfInterest.DeleteLocation(propertyId, locationOfInterestId));
        }

        /// <summary>
        /// The update is sent as a POST to the update route, and the response comes back
        /// unprocessed.
        /// </summary>
        public Task<Response<LocationOfInterestDto>> UpdateLocationOfInterest(long propertyId, long locationOfInterestId, LocationOfInterestModel model)
        {
           return _httpService.Post<LocationOfInterestDto>(ApiRoutes.PropertyLocationsOfInterest.UpdateLocation(propertyId, locationOfInterestId), model.ToUpdateDto());
        }     
    }
}
