/*
 * Client calls for pre-companies: create one under a company, fetch one by id and auth code, list
 * those a user can claim, convert one for a user, or reject one. Routes are written inline as
 * interpolated strings. Create and fetch return the raw Response, while the other calls run
 * IErrorService.HandleAnyErrors first.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Client.Services.Companies;

public class PreCompanyService : IPreCompanyService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public PreCompanyService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<Response<ProxyCompanyDto>> CreatePreCompany(long companyId, PreCompanyCreateDto preCompanyCreateDto)
    {
        return await _httpService.Post<ProxyCompanyDto>($"companies/{companyId}/pre-companies", preCompanyCreateDto);
    }

    /// <summary>
    /// Returns the long Content of the conversion response after the error check.
    /// </summary>
    public async Task<long> ConvertPreCompany(long preCompanyId, long userId, ConvertPreCompanyDto convertPreCompanyDto)
    {
        Response<long> result = await _httpService.Post<long>($"users/{userId}/pre-companies/{preCompanyId}/convert", convertPreCompanyDto);
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    /// <summary>
    /// The auth code goes directly into the path as the segment after the pre-company id.
    /// </summary>
    public async Task<Response<PreCompanyDto>> GetPreCompany(long preCompanyId, string authCode)
    {
        return await _httpService.Get<PreCompanyDto>($"pre-companies/{preCompanyId}/{authCode}", true);
    }

    public async Task<ClaimablePreCompaniesDto> GetClaimablePreCompanies(long userId)
    {
        Response<ClaimablePreCompaniesDto> result = await _httpService.Get<ClaimablePreCompaniesDto>($"users/{userId}/pre-companies", true);
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task RejectPreCompany(long preCompanyId)
    {
        // The bool result is used only for error handling and is then dropped, so the method
        // returns nothing.
        Response<bool> result = await _httpService.Post<bool>($"pre-companies/{preCompanyId}/reject", null);
        _errorService.HandleAnyErrors(result);
    }
}
