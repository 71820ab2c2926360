/*
 * Client service for a company's contractors: listing, searching, adding, approving, inviting,
 * accepting, deleting and fetching their documents. All routes come from
 * ApiRoutes.CompanyContractors. Most reads pass the response to the error service and return only
 * Content. AddContractor, UpdateContractorApprovalStatus and DeleteContractor skip the error
 * service and return the raw result, so their callers handle failures. SendInvite and AcceptInvite
 * do both: they report errors and also return the full Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;

namespace Brirobex.WebBlazor.Client.Services.Companies;

public class CompanyContractorService : ICompanyContractorService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public CompanyContractorService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    public async Task<IEnumerable<ContractorDto>?> GetCurrentContractors(long companyId)
    {
        var response = await _httpService.Get<IEnumerable<ContractorDto>>(ApiRoutes.CompanyContractors.GetContractors(companyId));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<Response<ContractorDto>> AddContractor(AddContractorDto dto)
    {
        // The company id in the route comes from dto.InvitingCompanyId rather than a separate
        // argument. The request task starts here and is awaited on return, with no error service
        // call.
        var response = _httpService.Post<ContractorDto>(ApiRoutes.CompanyContractors.CreateContractor(dto.InvitingCompanyId), dto);

        return await response;
    }

    public async Task<IEnumerable<ProxyCompanyDto>> SearchAvailableContractors(long forCompanyId, string searchText, int maxItems)
    {
        var response = await _httpService.Get<IEnumerable<ProxyCompanyDto>>(
            ApiRoutes.CompanyContractors.SearchAvailableContractorCompanies(forCompanyId, searchText, maxItems));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public Task<Response<bool>> UpdateContractorApprovalStatus(long companyId, long contractorId, ApprovalStatus newStatus)
    {
        // Returns the HTTP task without awaiting it or passing the response to the error service.
        // The new status is the request body.
        return _httpService.Post<bool>(ApiRoutes.CompanyContractors.UpdateStatus(companyId, contractorId), newStatus);
    }

    public async Task<ContractorDto> GetContractor(long companyId, long contractorId)
    {
        var response = await _httpService.Get<ContractorDto>(ApiRoutes.CompanyContractors.GetContractor(companyId, contractorId));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public Task<bool> DeleteContractor(long companyId, long contractorId)
    {
        // Returns the bool from the HTTP service's Delete as is, with no error service call.
        return _httpService.Delete(ApiRoutes.CompanyContractors.DeleteContractor(companyId, contractorId));
    }

    public async Task<List<CompanyDocumentDto>> GetContractorDocs(long companyId, long contractorId)
    {
        var response = await _httpService.Get<List<CompanyDocumentDto>>(ApiRoutes.CompanyContractors.GetDocuments(companyId, contractorId));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<Response<bool>> SendInvite(long companyId, UpdateContractorInviteDto dto)
    {
        // Returns the whole Response after error handling, so the caller can still inspect its
        // error codes.
        var response = await _httpService.Post<bool>(ApiRoutes.CompanyContractors.InviteContractor(companyId), dto);
        _errorService.HandleAnyErrors(response);

        return response;
    }

    public async Task<Response<bool>> AcceptInvite(AcceptContractorInviteDto dto)
    {
        // As in AddContractor, the route's company id is taken from the DTO's InvitingCompanyId.
        var response = await _httpService.Post<bool>(ApiRoutes.CompanyContractors.AcceptContractorInvite(dto.InvitingCompanyId), dto);
        _errorService.HandleAnyErrors(response);

        return response;
    }
}
