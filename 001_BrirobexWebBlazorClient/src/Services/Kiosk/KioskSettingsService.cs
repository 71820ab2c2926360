/*
 * Reads and updates a property's kiosk settings through ApiRoutes.Properties. Each call passes the
 * response to the error service and returns only Content. The two update methods post the enabled
 * flag as the request body and return the server's bool.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Portable.Dtos;
using Portable.Dtos.Kiosk;

namespace Brirobex.WebBlazor.Client.Services.Kiosk;

public class KioskSettingsService : IKioskSettingsService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public KioskSettingsService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    public async Task<bool> UpdateQrCheckInSetting(long propertyId, bool enabled)
    {
        // Toggles QR-link check-in for the property. The bool returned is the server's result, not
        // the value that was sent.
        var response = await _httpService.Post<bool>(ApiRoutes.Properties.UpdateCheckInLinkEnabled(propertyId), enabled);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> UpdateNotifyHostSetting(long propertyId, bool enabled)
    {
        // Toggles host notification for the property, with the same request body and return value
        // as UpdateQrCheckInSetting.
        var response = await _httpService.Post<bool>(ApiRoutes.Properties.UpdateNotifyHostEnabled(propertyId), enabled);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    public async Task<KioskSettingsDto> GetKioskSettingsInfo(long propertyId)
    {
        // Fetches the property's current kiosk settings in one DTO.
        var response = await _httpService.Get<KioskSettingsDto>(ApiRoutes.Properties.GetKioskSettings(propertyId));
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
}
