/*
 * Declares the asynchronous contract for a company's contractors: listing, searching, adding,
 * approving, deleting and fetching their documents, plus sending and accepting contractor invites.
 * Most calls are keyed by companyId together with contractorId, and results come back as DTOs,
 * booleans or Response wrappers.
 */
using Portable.Dtos;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;


namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface ICompanyContractorService
{
    Task<IEnumerable<ContractorDto>> GetCurrentContractors(long companyId);
    Task<Portable.Dtos.Response<ContractorDto>> AddContractor(AddContractorDto dto);
    /// <summary>
    /// forCompanyId names the company doing the search, and maxItems is passed through with the
    /// search text.
    /// </summary>
    Task<IEnumerable<ProxyCompanyDto>> SearchAvailableContractors(long forCompanyId, string searchText, int maxItems);
    Task<Portable.Dtos.Response<bool>> UpdateContractorApprovalStatus(long companyId, long contractorId, ApprovalStatus newStatus);
    Task<ContractorDto> GetContractor(long companyId, long contractorId);
    Task<bool> DeleteContractor(long companyId, long contractorId);
    Task<List<CompanyDocumentDto>> GetContractorDocs(long companyId, long contractorId);
    Task<Portable.Dtos.Response<bool>> SendInvite(long companyId, UpdateContractorInviteDto dto);
    Task<Portable.Dtos.Response<bool>> AcceptInvite(AcceptContractorInviteDto dto);
}
