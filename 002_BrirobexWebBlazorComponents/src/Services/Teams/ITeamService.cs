/*
 * Declares the contract for managing teams: listing manageable or team-locator teams per company,
 * creating, updating and deleting teams, adding and removing members, setting the call sequence,
 * and assigning teams to properties or unassigning them.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Users;
using Portable.Dtos;
using Portable.Dtos.Teams;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Teams;

public interface ITeamService
{
    Task<TeamDto> GetTeam(long teamId);
    Task<TeamListDto> GetManageableTeams(
        long companyId
    );
    Task<TeamListDto> GetTeamLocatorTeams(
        long companyId
    );
    Task<Response<long>> CreateTeam(long companyId, TeamCreateDto teamDto);
    Task<List<SelectableCompanyMember>> GetAvailableCompanyMembersForTeam(long teamId);
    Task<List<TeamMemberDto>> AddTeamMembers(long teamId, List<SelectableCompanyMember> companyMembers);
    Task<bool> DeleteTeamMember(long teamId, long teamMembershipId);
    Task<TeamDto> UpdateTeam(long teamId, TeamUpdateDto dto);
    /// <summary>
    /// The list holds team membership ids in the order members should be called, so the order of
    /// its items carries meaning.
    /// </summary>
    Task<bool> SetTeamCallSequence(long teamId, List<long> teamMembershipIdsInCallOrder);
    Task<bool> DeleteTeam(long teamId);
    Task<bool> AssignToProperties(long teamId, List<long> propertyIdsToAssign);
    Task<List<SelectablePropertyModel>> GetAvailablePropertiesForTeam(long teamId);
    Task<bool> UnassignFromProperty(long teamId, long propertyId);
}
