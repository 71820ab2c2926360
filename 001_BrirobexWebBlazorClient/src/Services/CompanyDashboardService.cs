/*
 * Fetches company dashboard data and exported stats files from endpoints under
 * dashboard/companies/{companyId}, passing every response to the error service before returning
 * its content. The plain dashboard is a GET; the date-range dashboard and the four downloads are
 * POSTs whose bodies carry a filter or the stats to export.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.CompanyDashboard;

namespace Brirobex.WebBlazor.Client.Services;

internal class CompanyDashboardService : ICompanyDashboardService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    
    /// <summary>
    /// Base route for every call here; company 42 with the date-range call becomes
    /// dashboard/companies/42/custom.
    /// </summary>
    private const string CompaniesUrl = "dashboard/companies";
    
    public CompanyDashboardService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    #region Get Dashboard

    public async Task<CompanyDashboardDto> GetCompanySimpleDashboard(long companyId)
    {
        var response = await _httpService.Get<CompanyDashboardDto>($"{CompaniesUrl}/{companyId}");
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    /// <summary>
    /// The filter travels in the POST body rather than in the query string.
    /// </summary>
    public async Task<CompanyDashboardDto> GetCompanyDateRangeDashboard(long companyId, CompanyDashboardFilterDto filterDto)
    {
        var response = await _httpService.Post<CompanyDashboardDto>($"{CompaniesUrl}/{companyId}/custom", filterDto);
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    #endregion

    #region Downloads

    public async Task<FileDto> DownloadIncidentsStats(long companyId, List<IncidentStatDto> stats)
    {
        // Each download wraps the caller's stats list in a StatsDownloadDto and posts it to a
        // route ending in the stat kind, returning the FileDto from the response.
        var dto = new StatsDownloadDto<IncidentStatDto>{Stats = stats};
        var response = await _httpService.Post<FileDto>($"{CompaniesUrl}/{companyId}/download/incidents", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto> DownloadIncidentTypeStats(long companyId, List<IncidentTypeStatDto> stats)
    {
        var dto = new StatsDownloadDto<IncidentTypeStatDto>{Stats = stats};
        var response = await _httpService.Post<FileDto>($"{CompaniesUrl}/{companyId}/download/incident-types", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<FileDto?> DownloadUnmanagedRiskStats(long companyId, List<UnmanagedRiskStatDto> stats)
    {
        var dto = new StatsDownloadDto<UnmanagedRiskStatDto>{Stats = stats};
        var response = await _httpService.Post<FileDto>($"{CompaniesUrl}/{companyId}/download/unmanaged-risks", dto);
        _errorService.HandleAnyErrors(response);
        // This download and the check-in champions download declare a nullable FileDto and read
        // Content through a null-conditional.
        return response?.Content;
    }

    public async Task<FileDto?> DownloadCheckInChampionStats(long companyId, List<CheckInChampionStatDto> stats)
    {
        var dto = new StatsDownloadDto<CheckInChampionStatDto>{Stats = stats};
        var response = await _httpService.Post<FileDto>($"{CompaniesUrl}/{companyId}/download/checkins-champions", dto);
        _errorService.HandleAnyErrors(response);
        return response?.Content;
    }

    #endregion
}
