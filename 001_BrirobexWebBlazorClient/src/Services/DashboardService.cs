/*
 * Fetches dashboard counts from the API and lets components signal a dashboard refresh. The count
 * methods build their query strings by hand. Apart from GetTeamLocatorCounts, they pass the
 * response to the error service and return only its content. RefreshDashboard raises OnRefresh for
 * its current subscribers, and ClearOnRefresh removes all of them at once.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Dashboard;

namespace Brirobex.WebBlazor.Client.Services;

public class DashboardService : IDashboardService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    
    public event EventHandler OnRefresh;

    public DashboardService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// Returns the whole Response without calling the error service, leaving error handling to the
    /// caller.
    /// </summary>
    public async Task<Response<TeamLocatorDashboardDto>> GetTeamLocatorCounts(long companyId)
    {
        // nameof keeps the query key equal to the argument name, so companyId 42 gives
        // "?companyId=42".
        var routeWithQuery = $"dashboard/team-locator/counts?{nameof(companyId)}={companyId}";
            
        return await _httpService.Get<TeamLocatorDashboardDto>(routeWithQuery);
    }

    public async Task<List<IncidentDashboardDto>> GetIncidentCount(DateTime sinceUtc, long companyId)
    {
        // The date is written with the invariant culture and a 12-hour clock plus AM/PM, e.g.
        // 3/7/2024 02:05:00 PM, and is not URL-escaped; the server has to parse the same shape.
        var routeWithQuery = FormattableString.Invariant($"dashboard/incidents/count?{nameof(sinceUtc)}={sinceUtc:M/d/yyyy hh:mm:ss tt}&{nameof(companyId)}={companyId}");
            
        var response = await _httpService.Get<List<IncidentDashboardDto>>(routeWithQuery);
        _errorService.HandleAnyErrors(response);
            
        return response.Content;
    }

    public async Task<List<RiskDashboardDto>> GetRiskCount(DateTime sinceUtc, long companyId)
    {
        // Uses the same date format and invariant culture as GetIncidentCount, so both endpoints
        // receive the same text shape.
        var routeWithQuery = FormattableString.Invariant($"dashboard/risks/count?{nameof(sinceUtc)}={sinceUtc:M/d/yyyy hh:mm:ss tt}&{nameof(companyId)}={companyId}");
            
        var response = await _httpService.Get<List<RiskDashboardDto>>(routeWithQuery);
        _errorService.HandleAnyErrors(response);
            
        return response.Content;
    }

    public async Task<List<CheckinDashboardDto>> GetCheckInCounts(DateTime sinceUtc, long companyId)
    {
        // The check-in counts follow the same query shape, with the plural "counts" route segment.
        var routeWithQuery = FormattableString.Invariant($"dashboard/check-in/counts?{nameof(sinceUtc)}={sinceUtc:M/d/yyyy hh:mm:ss tt}&{nameof(companyId)}={companyId}");
            
        var response = await _httpService.Get<List<CheckinDashboardDto>>(routeWithQuery);
        _errorService.HandleAnyErrors(response);
            
        return response.Content;
    }

    public void RefreshDashboard()
    {
        // The null-conditional skips the call when nobody has subscribed.
        OnRefresh?.Invoke(this, EventArgs.Empty);
    }

    public void ClearOnRefresh()
    {
        // Setting the event to null drops every handler at once, including handlers added by other
        // components.
        OnRefresh = null;
    }
}
