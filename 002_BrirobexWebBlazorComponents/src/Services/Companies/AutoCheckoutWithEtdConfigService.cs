/*
 * Reads and saves a company's auto-checkout-with-ETD setting through the shared HTTP service. Each
 * response is handed to the error service before the method returns.
 */
using Brirobex.WebBlazor.Components.Extensions;
using Portable.Dtos;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Components.Services.Companies;

public class AutoCheckoutWithEtdConfigService : IAutoCheckoutWithEtdConfigService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    
    public AutoCheckoutWithEtdConfigService(IHttpService httpService,
        IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task Save(long companyId, bool isEnabled)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Companies.UpdateAutoCheckoutWithEtdConfig(companyId),
            new SetAutoCheckoutWithEtdConfigDto
            {
                IsEnabled = isEnabled
            });
        // The boolean the server returns is not used. The only outcome callers see is whatever
        // HandleAnyErrors does with the response.
        _errorService.HandleAnyErrors(response);
    }

    public async Task<GetAutoCheckoutWithEtdConfigDto> Get(long companyId)
    {
        var response = await _httpService.Get<GetAutoCheckoutWithEtdConfigDto>(
            ApiRoutes.Companies.GetAutoCheckoutWithEtdConfig(companyId));
        _errorService.HandleAnyErrors(response);
        // Content is returned even after errors have been reported. A caller cannot tell a failed
        // request from an empty setting by the return value alone.
        return response?.Content;
    }
}
