/*
 * Dashboard counts for a company since a UTC time, plus a refresh event. Only the implementing
 * type can raise OnRefresh, so other code goes through RefreshDashboard and ClearOnRefresh.
 */
using Portable.Dtos;
using Portable.Dtos.Dashboard;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IDashboardService
{
    Task<Response<TeamLocatorDashboardDto>?> GetTeamLocatorCounts(long companyId);
    Task<List<IncidentDashboardDto>> GetIncidentCount(DateTime sinceUtc, long companyId);
    Task<List<RiskDashboardDto>> GetRiskCount(DateTime sinceUtc, long companyId);
    Task<List<CheckinDashboardDto>> GetCheckInCounts(DateTime sinceUtc, long companyId);
    void RefreshDashboard();
    event EventHandler OnRefresh;
    void ClearOnRefresh();
}
