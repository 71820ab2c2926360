/*
 * Fetches a company dashboard, either unfiltered or for a date-range filter. It also turns lists
 * of incident, incident type, unmanaged risk and check-in stats into downloadable files.
 */
using Portable.Dtos.CompanyDashboard;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Services;
public interface ICompanyDashboardService
{
    Task<CompanyDashboardDto> GetCompanySimpleDashboard(long companyId);
    Task<CompanyDashboardDto> GetCompanyDateRangeDashboard(long companyId, CompanyDashboardFilterDto filterDto);
    /// <summary>
    /// Each download takes the stat rows passed in and returns a FileDto.
    /// </summary>
    Task<FileDto> DownloadIncidentsStats(long companyId, List<IncidentStatDto> stats);
    Task<FileDto> DownloadIncidentTypeStats(long companyId, List<IncidentTypeStatDto> stats);
    Task<FileDto> DownloadUnmanagedRiskStats(long companyId, List<UnmanagedRiskStatDto> stats);
    Task<FileDto> DownloadCheckInChampionStats(long companyId, List<CheckInChampionStatDto> stats);
}
