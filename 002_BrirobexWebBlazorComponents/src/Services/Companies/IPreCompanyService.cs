/*
 * Declares the asynchronous contract for pre-companies: creating one under a company, reading it
 * with an auth code, listing those a user can claim, and converting or rejecting one.
 */
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface IPreCompanyService
{
    Task<Response<ProxyCompanyDto>> CreatePreCompany(long companyId, PreCompanyCreateDto preCompanyCreateDto);
    Task<long> ConvertPreCompany(long preCompanyId, long userId, ConvertPreCompanyDto convertPreCompanyDto);
    Task<Response<PreCompanyDto>> GetPreCompany(long preCompanyId, string authCode);
    Task<ClaimablePreCompaniesDto> GetClaimablePreCompanies(long userId);
    Task RejectPreCompany(long preCompanyId);
}
