/*
 * Client for property, company and global risk endpoints, built on the shared HTTP and error
 * services. Creates and updates return the raw response so callers handle errors, while the reads
 * pass the response to the error service first. GetRisks and GetRiskReports then return null
 * whenever any error code is present. Risk templates are fetched once per service instance and
 * then served from a field.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using BriroBex.Portable.Common.DataEnums.Risks;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.RiskTemplates;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Portable.Dtos.Enums.Risk;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class PropertyRiskService : IPropertyRiskService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    /// <summary>
    /// Holds the last successful template fetch. It stays null until a fetch succeeds, and nothing
    /// here clears it.
    /// </summary>
    private RiskTemplatesDto _cachedRiskTemplatesDto;
    
    public PropertyRiskService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public Task<Response<RiskDto>> CreatePublicRisk(long propertyId, RiskCreateDto createDto)
    {
        return _httpService.Post<RiskDto>(ApiRoutes.PropertyRisks.CreatePublicRisk(propertyId), createDto);
    }

    /// <summary>
    /// The route builder receives companyId before propertyId, the reverse of this method's
    /// parameter order.
    /// </summary>
    public Task<Response<RiskDto>> CreateInternalRisk(long propertyId, long companyId, RiskCreateDto createDto)
    {
        return _httpService.Post<RiskDto>(ApiRoutes.PropertyRisks.CreateInternalRisk(companyId, propertyId), createDto);
    }

    /// <summary>
    /// A null take and a null status go to the route builder unchanged. Because skip defaults to 0,
    /// a call that uses the defaults reads from the start.
    /// </summary>
    public async Task<PaginatedRisksDto> GetRisks(long propertyId, int skip = 0, int? take = null, RiskMitigationState[] status = null)
    {
        var response = await _httpService.Get<PaginatedRisksDto>(ApiRoutes.PropertyRisks.GetRisks(propertyId, skip, take, status));

        _errorService.HandleAnyErrors(response);
        // Returns null when any error code is present, even if content came back.
        return response.ErrorCodes.Any() ? null : response.Content;
    }

    public async Task<PaginatedRiskReportsDto> GetRiskReports(long propertyId, int skip = 0, int? take = null,
        RiskReportStatus status = default)
    {
        var response = await _httpService.Get<PaginatedRiskReportsDto>(ApiRoutes.PropertyRiskReports.GetRiskReports(propertyId, skip, take, status));

        _errorService.HandleAnyErrors(response);
        return response.ErrorCodes.Any() ? null : response.Content;
    }

    public async Task<RiskTemplatesDto> GetRiskTemplates()
    {
        // Later calls return the cached object without a request, and the cache lasts as long as
        // this instance.
        if (_cachedRiskTemplatesDto is not null)
        {
            return _cachedRiskTemplatesDto;
        }

        var response = await _httpService.Get<RiskTemplatesDto>(ApiRoutes.Risks.GetRiskTemplates());
        _errorService.HandleAnyErrors(response);

        // Only error-free replies are cached. A failed first fetch therefore returns null, because
        // the field is still empty, and the next call tries again. A later success is stored and
        // reused.
        if (!response.ErrorCodes.Any())
        {
            _cachedRiskTemplatesDto = response.Content;
        }

        return _cachedRiskTemplatesDto;
    }
    
    public async Task<RiskDto> GetRisk(long riskId)
    {
        var response = await _httpService.Get<RiskDto>(ApiRoutes.Risks.GetRisk(riskId));
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    public async Task<List<PropertyTextDto>> GetPropertiesForRiskCopy(long companyId)
    {
        var response = await _httpService.Get<List<PropertyTextDto>>(ApiRoutes.CompanyRisks.GetPropertiesForRiskCopy(companyId));
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    public async Task<bool> CopyRiskToProperties(long propertyId, long riskId, IEnumerable<long> propertiesToCopyToIds)
    {
        var response = await _httpService.Post<bool>(ApiRoutes.PropertyRisks.CopyRiskToProperties(propertyId, riskId), propertiesToCopyToIds);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    public Task<Response<RiskDto>> UpdateRisk(long riskId, RiskUpdateDto updateDto)
    {
        return _httpService.Post<RiskDto>(ApiRoutes.PropertyRisks.UpdateRisk(riskId), updateDto);
    }

    /// <summary>
    /// Removes the link between a risk and a management task with a DELETE, returning the HTTP
    /// service's boolean without error handling.
    /// </summary>
    public Task<bool> UnlinkManagementTask(long propertyId, long riskId, long taskId)
    {
        return _httpService.Delete(ApiRoutes.PropertyRisks.UnlinkRiskManagementTask(propertyId, riskId, taskId));
    }
}
