/*
 * Fetches team-locator data for one company: current member locations, filtered location history,
 * and a history report returned as a FileDto. Each method builds its route from companyId, awaits
 * IHttpService, passes the response to IErrorService.HandleAnyErrors, and then returns Content.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Client.Services.Teams;

public class TeamLocatorService : Components.Services.Teams.ITeamLocatorService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public TeamLocatorService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<List<TeamMemberLocationDto>> GetDashboard(long companyId)
    {
        var response = await _httpService.Get<List<TeamMemberLocationDto>>($"companies/{companyId}/team-locator");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// History is requested with POST so the filter dto travels in the request body. The report
    /// method sends the same filter to this route with /report appended.
    /// </summary>
    public async Task<TeamLocatorHistoryDto> GetTeamLocatorHistory(long companyId, TeamLocatorHistoryFilterDto filterDto)
    {
        var response = await _httpService.Post<TeamLocatorHistoryDto>($"companies/{companyId}/team-locator/history", filterDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<Portable.Dtos.FileDto> GetTeamLocatorHistoryReport(long companyId,
        TeamLocatorHistoryFilterDto filterDto)
    {
        var response = await _httpService.Post<Portable.Dtos.FileDto>($"companies/{companyId}/team-locator/history/report", filterDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
