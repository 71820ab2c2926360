/*
 * Declares a company's team locator: current member locations for a dashboard, a filtered history,
 * and the same filter exported as a report file.
 */
using Portable.Dtos;
using Portable.Dtos.Teams;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Teams;

public interface ITeamLocatorService
{
    Task<List<TeamMemberLocationDto>> GetDashboard(long companyId);
    Task<TeamLocatorHistoryDto> GetTeamLocatorHistory(long companyId, TeamLocatorHistoryFilterDto filterDto);
    Task<FileDto> GetTeamLocatorHistoryReport(long companyId, TeamLocatorHistoryFilterDto filterDto);
}
