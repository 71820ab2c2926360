/*
 * Manages a property's team memberships and contacts through literal routes under
 * properties/{propertyId}. The PUT updates and the two team reads pass their response to the error
 * service and return its content. Adding and removing a team hand back the HTTP service's result
 * untouched, so the caller decides how to react to failure.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class PropertyTeamService : IPropertyTeamService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public PropertyTeamService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// Targets the team-membership-admin route. UpdateCheckInNotifications sends the same DTO type
    /// to team-membership-notification instead.
    /// </summary>
    public async Task<bool> UpdatePropertyAdmin(long propertyId, UpdatePropertyTeamMemberDto dto)
    {
        var response = await _httpService.Put<bool>($"properties/{propertyId}/team-membership-admin", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    public async Task<bool> UpdateCompanyContactForProperty(long propertyId, long companyId, long contactId)
    {
        // Only the contact id is sent as the request body, while the company id travels in the
        // path.
        var response = await _httpService.Put<bool>($"properties/{propertyId}/company/{companyId}/update-contact", contactId);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> UpdateCheckInNotifications(long propertyId, UpdatePropertyTeamMemberDto dto)
    {
        var response = await _httpService.Put<bool>($"properties/{propertyId}/team-membership-notification", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<List<PropertyTeamDto>> GetPropertyTeams(long propertyId)
    {
        var response = await _httpService.Get<List<PropertyTeamDto>>($"properties/{propertyId}/teams");
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// Reads the teams/add sub-route and returns a TeamListDto, unlike GetPropertyTeams, which
    /// returns a list of PropertyTeamDto.
    /// </summary>
    public async Task<TeamListDto> GetTeamsForAdd(long propertyId)
    {
        var response = await _httpService.Get<TeamListDto>($"properties/{propertyId}/teams/add");
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// Posts the team id as the body and returns the full response along with its long content.
    /// </summary>
    public async Task<Response<long>> AddTeamToProperty(long propertyId, long teamId)
    {
        return await _httpService.Post<long>($"properties/{propertyId}/teams", teamId);
    }
    
    public async Task<bool> RemoveTeamFromProperty(long propertyId, long teamId)
    {
        return await _httpService.Delete($"properties/{propertyId}/teams/{teamId}");
    }
}
