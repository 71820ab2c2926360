/*
 * Maps team operations onto routes under teams/{teamId} and companies/{companyId}, covering
 * lookup, creation, settings, membership, call order and property assignment. Most methods await
 * IHttpService, pass the response to IErrorService.HandleAnyErrors, and return Content. The two
 * available-item queries convert DTOs into selectable models and fall back to an empty list when
 * there is no content. CreateTeam returns the whole Response<long>, so the caller reads the new id
 * and the outcome itself. The delete methods return IHttpService.Delete's bool directly.
 */
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Client.Services.Teams;

public class TeamService : Components.Services.Teams.ITeamService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public TeamService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<TeamDto> GetTeam(long teamId)
    {
        var response = await _httpService.Get<TeamDto>($"teams/{teamId}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<TeamListDto> GetManageableTeams(long companyId)
    {
        var response = await _httpService.Get<TeamListDto>($"companies/{companyId}/teams");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<TeamListDto> GetTeamLocatorTeams(long companyId)
    {
        var response = await _httpService.Get<TeamListDto>($"companies/{companyId}/team-locator-teams");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<Response<long>> CreateTeam(long companyId, TeamCreateDto teamDto)
    {
        return await _httpService.Post<long>($"companies/{companyId}/teams", teamDto);
    }

    public async Task<List<SelectableCompanyMember>> GetAvailableCompanyMembersForTeam(long teamId)
    {
        var response = await _httpService.Get<List<AvailableCompanyMemberDto>>($"teams/{teamId}/available-company-members");
        _errorService.HandleAnyErrors(response);

        // Error handling runs first. If Content is still null, the method returns an empty list,
        // so this method never hands its caller null.
        if (response.Content != null)
        {
            return response.Content.Select(u => u.ToModel()).ToList();
        }
        return new List<SelectableCompanyMember>();
    }

    public async Task<List<TeamMemberDto>> AddTeamMembers(long teamId, List<SelectableCompanyMember> companyMembers)
    {
        // Only members whose Selected flag is set are sent, and only their CompanyMembershipId.
        // For example, with three members of which two are selected, the body carries two ids. A
        // null Content in the reply becomes an empty list.
        var selectedCompanyMembers = companyMembers.Where(u => u.Selected).Select(u => u.CompanyMembershipId);
        var response = await _httpService.Post<List<TeamMemberDto>>($"teams/{teamId}/memberships", selectedCompanyMembers);
        _errorService.HandleAnyErrors(response);
        return response.Content ?? new List<TeamMemberDto>();
    }

    public async Task<bool> DeleteTeamMember(long teamId, long teamMembershipId)
    {
        return await _httpService.Delete($"teams/{teamId}/memberships/{teamMembershipId}");
    }

    public async Task<TeamDto> UpdateTeam(long teamId, TeamUpdateDto dto)
    {
        var response = await _httpService.Post<TeamDto>($"teams/{teamId}/settings", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> SetTeamCallSequence(long teamId, List<long> teamMembershipIdsInCallOrder)
    {
        // The order of ids in the list is the call order sent to the server. The method returns
        // the response's bool Content without calling HandleAnyErrors.
        var response = await _httpService.Post<bool>($"teams/{teamId}/call-sequence", teamMembershipIdsInCallOrder);
        return response.Content;
    }

    public async Task<bool> DeleteTeam(long teamId)
    {
        return await _httpService.Delete($"teams/{teamId}");
    }

    public async Task<bool> AssignToProperties(long teamId, List<long> propertyIdsToAssign)
    {
        var response = await _httpService.Post<bool>($"teams/{teamId}/properties", propertyIdsToAssign);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<SelectablePropertyModel>> GetAvailablePropertiesForTeam(long teamId)
    {
        var response = await _httpService.Get<List<PropertyTextDto>>($"teams/{teamId}/available-properties");

        // The null-conditional check covers both a null response and a null Content, and either
        // case yields an empty list.
        return response?.Content != null
            ? response.Content.Select(p => p.ToSelectablePropertyModel()).ToList()
            : new List<SelectablePropertyModel>();
    }

    /// <summary>
    /// Unassigns by deleting the team-to-property route and returns the Delete task without
    /// awaiting it.
    /// </summary>
    public Task<bool> UnassignFromProperty(long teamId, long propertyId)
    {
        return _httpService.Delete($"teams/{teamId}/properties/{propertyId}");
    }
}
