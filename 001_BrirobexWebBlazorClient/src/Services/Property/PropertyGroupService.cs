/*
 * Calls the company-scoped property group endpoints, and every route takes the company id first.
 * Create, read and update pass their response to the error service before returning its content.
 * Delete returns the HTTP service's boolean directly.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class PropertyGroupService: IPropertyGroupService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public PropertyGroupService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// The endpoint answers with a long, and that value is returned as is.
    /// </summary>
    public async Task<long> CreateGroup(long companyId, PropertyGroupUpsertDto dto)
    {
        var response = await _httpService.Post<long>(ApiRoutes.PropertyGroups.CreateGroup(companyId), dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<PropertyGroupWithPropertiesDto> GetGroupWithProperties(long companyId, long groupId)
    {
        var response = await _httpService.Get<PropertyGroupWithPropertiesDto>(ApiRoutes.PropertyGroups.GetGroupProperties(companyId, groupId));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    /// <summary>
    /// Sent as a PUT, and the reply is read as a PropertyGroupDto, not as the upsert DTO that was
    /// sent.
    /// </summary>
    public async Task<PropertyGroupDto> UpdateGroup(long companyId, long groupId, PropertyGroupUpsertDto dto)
    {
        var response = await _httpService.Put<PropertyGroupDto>(ApiRoutes.PropertyGroups.UpdateGroup(companyId, groupId), dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// The error service is not called here, so the caller gets only the boolean from the HTTP
    /// service.
    /// </summary>
    public Task<bool> DeleteGroup(long companyId, long groupId)
    {
        return _httpService.Delete(ApiRoutes.PropertyGroups.DeleteGroup(companyId, groupId));
    }
}
