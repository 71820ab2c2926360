/*
 * Client-side access to the monitored and suggested property endpoints of one OSI company. Every
 * method except DeleteMonitoredProperties passes its response through the error service and
 * returns only Content. GetMonitoredOrSuggestedProperties keeps the last fetched list, together
 * with the company it belongs to, and serves later calls from that cache. Search escapes its text
 * before putting it in the query string, and UploadProperties converts CSV rows to DTOs before
 * posting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services;

public class MonitoredPropertiesService : IMonitoredPropertiesService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    /// <summary>
    /// Cached result of GetMonitoredOrSuggestedProperties. It starts as an empty list, so the first
    /// call always fetches.
    /// </summary>
    private List<OsiPropertyOrSuggestedPropertyDto> _contactDtos;
    /// <summary>
    /// Records which company the cached list belongs to, so a request for a different company does
    /// not return another company's properties.
    /// </summary>
    private long _contactDtosCompanyId;

    public MonitoredPropertiesService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
        _contactDtos = new List<OsiPropertyOrSuggestedPropertyDto>();
    }

    public async Task<List<OsiPropertyOrSuggestedPropertyDto>>
        GetMonitoredOrSuggestedProperties(long companyId, bool forceRefresh = false)
    {
        // Refetches when the cache is null or empty, belongs to another company, or the caller
        // forces it. For example, a call for company 5 fetches, a second call for 5 uses the
        // cache, and a call for 7 fetches again. An empty result is never served from the cache,
        // so it is refetched on every call.
        if (_contactDtos == null || !_contactDtos.Any() || _contactDtosCompanyId != companyId || forceRefresh)
        {
            var result = await _httpService.Get<List<OsiPropertyOrSuggestedPropertyDto>>(
                $"osicompanies/{companyId}/properties");
            _errorService.HandleAnyErrors(result);
            // Content is stored even after errors have been handled, and a null Content makes the
            // next call fetch again. The same list instance is returned to every caller until it
            // is replaced.
            _contactDtos = result.Content;
            _contactDtosCompanyId = companyId;
        }

        return _contactDtos;
    }

    public async Task<List<InviteRecipientDto>> GetInviteRecipients(long companyId)
    {
        var result = await _httpService.Get<List<InviteRecipientDto>>(
            $"osicompanies/{companyId}/InviteRecipients");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<bool> DeleteMonitoredProperties(long companyId, List<long> propertyIds)
    {
        // Returns Content directly, without passing the response through the error service.
        return (await _httpService.Post<bool>($"osicompanies/{companyId}/properties/delete", propertyIds)).Content;
    }

    public async Task<bool> PostInvitesToMonitoredPropertyContacts(long companyId, List<string> contactEmails)
    {
        var contactEmailList = new ContactEmailList { ContactEmails = contactEmails };
        
        var result = await _httpService.Post<bool>($"osi-companies/{companyId}/invite", contactEmailList);
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<List<MonitoredPropertyDto>> Search(long companyId, string searchText, int maxItems)
    {
        var result = await _httpService.Get<List<MonitoredPropertyDto>>(
            $"osicompanies/{companyId}/properties/search?searchText={Uri.EscapeDataString(searchText ?? string.Empty)}&maxItems={maxItems}");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<List<MonitoredPropertyFullLocationDto>> GetAllMonitoredPropertiesBoundaries(
        long companyId)
    {
        var result = await _httpService.Get<List<MonitoredPropertyFullLocationDto>>(
            $"osicompanies/{companyId}/properties/boundaries");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<FileDto> GetInvitesReport(long companyId, InvitesReportFilterDto filterDto)
    {
        var result =
            await _httpService.Post<FileDto>($"osi-companies/{companyId}/invites/csv", 
                filterDto);
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<SuggestedMonitoredPropertyBulkUploadResultDto> UploadProperties(long osiCompanyId,
        IEnumerable<BriroBex.Portable.Common.Models.SuggestedMonitoredPropertyCsvRow> validRows)
    {
        // Each CSV row is converted with its ToDto extension and the DTOs are posted as one batch,
        // so all rows go up in a single request.
        var dtoList = new SuggestedMonitoredPropertyList()
        {
            Properties = validRows.Select(r => r.ToDto()).ToList()
        };
        
        var result = await _httpService.Post<SuggestedMonitoredPropertyBulkUploadResultDto>(
            $"osi-companies/{osiCompanyId}/properties", 
            dtoList);
        _errorService.HandleAnyErrors(result);

        return result.Content;
    }
}
