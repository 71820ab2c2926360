/*
 * Declares create, read, update and delete for a property's locations of interest. Every call
 * takes the propertyId; reads return LocationOfInterestModel, while create and update take that
 * model and return a Response-wrapped LocationOfInterestDto.
 */
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Portable.Dtos;
using Portable.Dtos.FarmContent;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface ILocationsOfInterestService
{
    Task<List<LocationOfInterestModel>> GetLocationsOfInterest(long propertyId);
    Task<LocationOfInterestModel> GetLocationOfInterest(long propertyId,long locationOfInterestId);
    Task<Response<LocationOfInterestDto>> CreateLocationOfInterest(long propertyId, LocationOfInterestModel model);
    Task<bool> DeleteLocationOfInterest(long propertyId, long locationOfInterestId);
    Task<Response<LocationOfInterestDto>> UpdateLocationOfInterest(long propertyId, long locationOfInterestId,
        LocationOfInterestModel model);
}
