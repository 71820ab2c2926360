/*
 * Declares the contract for a company's visited properties: fetching them, deleting them or
 * editing their contact in bulk by a list of property ids, and creating a private property. A
 * VisitedPropertiesChanged event is available to subscribers.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.VisitedProperties;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IVisitedPropertiesService
{
    event EventHandler VisitedPropertiesChanged;
    Task<VisitedPropertiesDto> GetVisitedProperties(long companyId);
    Task<bool> DeleteVisitedProperties(long companyId, List<long> propertyIds);
    Task<bool> EditPropertiesContact(long companyId, List<long> propertyIds, VisitedPropertyContactModel visitedPropertyContactModel);
    Task<Response<CreatePropertyResponseDto>> CreatePrivateProperty(long companyId, CreatePrivatePropertyDto dto);
}
