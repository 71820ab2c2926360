/*
 * Calls the risk endpoints, with every route built by ApiRoutes. Summaries are fetched by POSTing
 * a filter for a company, a risk's status is changed or the risk deleted by its id, and the
 * properties the user can manage are listed. Every call passes its response through
 * IErrorService.HandleAnyErrors before returning the Content.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using Portable.Dtos;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services;

public class RisksService : IRisksService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public RisksService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// A null filter is replaced with a new RisksFilterDto, so the POST always carries a body with
    /// default values.
    /// </summary>
    public async Task<PaginatedRiskSummaryListDto> GetPaginatedRiskSummary(long companyId, RisksFilterDto filterDto)
    {
        var response = await _httpService.Post<PaginatedRiskSummaryListDto>(
            ApiRoutes.CompanyRisks.GetPaginatedRiskSummary(companyId), 
            filterDto ?? new RisksFilterDto());

        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// A null filter is handled the same way, using a new DismissedRisksFilterDto.
    /// </summary>
    public async Task<PaginatedDismissedRiskSummaryListDto> GetPaginatedDismissedRiskSummary(long companyId, DismissedRisksFilterDto filterDto)
    {
        var response = await _httpService.Post<PaginatedDismissedRiskSummaryListDto>(
            ApiRoutes.CompanyRisks.GetPaginatedDismissedRiskSummary(companyId),
            filterDto ?? new DismissedRisksFilterDto());

        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> UpdateRiskStatus(long riskId, RiskUpdateStatusDto dto)
    {
        // A null dto returns false at once, with no request and no call to the error service.
        if (dto == null) return false;

        Response<bool> response = await _httpService.Post<bool>(ApiRoutes.Risks.UpdateStatus(riskId), dto);

        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeleteRisk(long propertyId, long riskId)
    {
        var response = await _httpService.Delete<bool>(ApiRoutes.Risks.Delete(riskId));
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<PropertyNameAndConnectionListDto> GetAllPropertiesUserCanManage(long companyId)
    {
        // Uses a plain GET with no body; companyId only selects the route.
        var response = await _httpService.Get<PropertyNameAndConnectionListDto>(ApiRoutes.CompanyRisks.GetAllPropertiesUserCanManageRisks(companyId));
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
