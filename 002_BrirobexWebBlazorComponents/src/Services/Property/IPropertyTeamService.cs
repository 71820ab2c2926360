/*
 * Declares how teams and member settings are attached to a property: listing its teams and the
 * teams available to add, adding or removing a team, and updating the admin, company contact and
 * check-in notification settings.
 */
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IPropertyTeamService
{
    Task<bool> UpdatePropertyAdmin(long propertyId, UpdatePropertyTeamMemberDto dto);
    Task<bool> UpdateCompanyContactForProperty(long propertyId, long companyId, long contactId);
    Task<List<PropertyTeamDto>> GetPropertyTeams(long propertyId);
    Task<TeamListDto> GetTeamsForAdd(long propertyId);
    Task<Response<long>> AddTeamToProperty(
        long propertyId,
        long teamId
    );
    Task<bool> RemoveTeamFromProperty(long propertyId, long teamId);
    Task<bool> UpdateCheckInNotifications(long propertyId, UpdatePropertyTeamMemberDto dto);
}
