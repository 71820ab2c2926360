/*
 * Thin client for trial configuration and the per-company properties-trial endpoints. Every method
 * sends one request to a fixed relative route, passes the response to the error service and
 * returns its content. Configuration calls take no company, while the start, update, remove and
 * detail calls put the company ID in the path.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Subscription.Trials;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Client.Services;

public class TrialService : ITrialService
{
    private readonly IErrorService _errorService;
    private readonly IHttpService _httpService;

    public TrialService(
        IHttpService httpService,
        IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<TrialConfigurationDto> GetTrialConfiguration()
    {
        // Get and save share one route and differ only in the HTTP verb.
        var response = await _httpService.Get<TrialConfigurationDto>("trials/configuration", true);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> SaveTrialConfiguration(TrialConfigurationDto dto)
    {
        var response = await _httpService.Post<bool>("trials/configuration", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> StartTrial(long companyId)
    {
        // Starting and removing a trial post no body; the company ID in the route is the only
        // input.
        var response = await _httpService.Post<bool>($"companies/{companyId}/subscription/start-properties-trial", null);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> UpdateTrialDetails(long companyId, TrialUpdateDto dto)
    {
        // Update posts the DTO to the company's route and returns the server's boolean result.
        var response = await _httpService.Post<bool>($"companies/{companyId}/subscription/update-properties-trial", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> RemoveTrial(long companyId)
    {
        var response = await _httpService.Post<bool>($"companies/{companyId}/subscription/remove-properties-trial", null);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<TrialDetailsDto> GetTrialDetails(long companyId)
    {
        var response = await _httpService.Get<TrialDetailsDto>($"companies/{companyId}/subscription/trial", true);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
}
