/*
 * Wraps the monitor endpoints of the web API for the Blazor client. Each method builds a route
 * from the ids it is given, calls the injected HTTP service with Get or Post, and passes the
 * response to the error service before returning it. Approve and Reject share one route and differ
 * only in the Approved flag they post. The two OSI detail methods unwrap the content and
 * substitute an empty DTO, so their callers get an object even when the call fails. The class
 * holds no state between calls beyond the two injected services.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;

namespace Brirobex.WebBlazor.Client.Services;

public class MonitorService : IMonitorService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public MonitorService(IErrorService errorService, 
        IHttpService httpService)
    {
        _errorService = errorService;
        _httpService = httpService;
    }

    /// <summary>
    /// Posts an OptDto with Approved set to true to the opt route for the sharing and monitoring
    /// company pair, and returns the whole Response so the caller can inspect its success and
    /// content.
    /// </summary>
    public async Task<Response<bool>> Approve(long sharingCompanyId, long monitoringCompanyId)
    {
        var result = await _httpService.Post<bool>(
            $"monitor/companies/{sharingCompanyId}/opt/{monitoringCompanyId}/",
            new OptDto
            {
                Approved = true
            });

        // Errors are reported through the error service, but the failed Response is still returned
        // rather than replaced or thrown.
        _errorService.HandleAnyErrors(result);
        return result;
    }
    
    /// <summary>
    /// Uses the same route and body shape as Approve, with Approved set to false.
    /// </summary>
    public async Task<Response<bool>> Reject(long sharingCompanyId, long monitoringCompanyId)
    {
        var result = await _httpService.Post<bool>(
            $"monitor/companies/{sharingCompanyId}/opt/{monitoringCompanyId}/",
            new OptDto
            {
                Approved = false
            });

        _errorService.HandleAnyErrors(result);
        return result;
    }

    public async Task<Response<MonitoringCompaniesDto>> GetMonitoringCompanies(long sharingCompanyId)
    {
        var result = 
            await _httpService.Get<MonitoringCompaniesDto>($"monitor/{sharingCompanyId}");
        
        _errorService.HandleAnyErrors(result);
        return result;
    }

    public async Task<Response<SharingCompanyDto>> GetMostRelevantSharingCompanyForMonitoringCompanyAndUser(
        long monitoringCompanyId)
    {
        // Unlike the other methods, this route comes from ApiRoutes.Monitor instead of an inline
        // interpolated string.
        var result =
            await _httpService.Get<SharingCompanyDto>(
                ApiRoutes.Monitor
                    .GetMostRelevantSharingCompanyForMonitoringCompanyAndUser(
                        monitoringCompanyId));
        _errorService.HandleAnyErrors(result);
        return result;
    }

    public async Task<Response<BiosecurityOptPageHtmlDto>> GetBiosecurityOptPageHtml(long monitoringCompanyId)
    {
        var result =
            await _httpService.Get<BiosecurityOptPageHtmlDto>($"monitor/BiosecurityOptPageHtml/{monitoringCompanyId}");
        _errorService.HandleAnyErrors(result);
        return result;
    }

    public async Task<OsiDetailsDto> GetPageContent(long monitoringCompanyId)
    {
        var result =
            await _httpService.Get<OsiDetailsDto>($"monitor/OsiDetails/{monitoringCompanyId}");
        _errorService.HandleAnyErrors(result);
        // If either the Response or its Content is null, a new empty OsiDetailsDto is returned, so
        // the caller never receives null from this method.
        return result?.Content ?? new OsiDetailsDto();
    }

    public async Task<AppOsiDetailsDto> GetAppOsiDetails(long monitoringCompanyId)
    {
        var result =
            await _httpService.Get<AppOsiDetailsDto>($"monitor/OsiAppDetails/{monitoringCompanyId}");
        _errorService.HandleAnyErrors(result);
        // Uses the same empty-DTO fallback as GetPageContent, but with AppOsiDetailsDto.
        return result?.Content ?? new AppOsiDetailsDto();
    }
    
    public async Task<Response<bool>> EmailCompanyAdminsToEnableRecording(List<long> companyAdminIds)
    {
        // The admin ids are wrapped in a CompanyAdminIdList body instead of being posted as a bare
        // list.
        var result = 
            await _httpService.Post<bool>("monitor/opt-in-email", 
                new CompanyAdminIdList()
                {
                    CompanyAdminIds = companyAdminIds
                });
        _errorService.HandleAnyErrors(result);
        return result;
    }
}
