/*
 * Reads, updates and deletes a property's core settings and fetches its check-in QR image. The
 * info read and the edit return the raw response to the caller. Only the QR fetch goes through the
 * error service.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class PropertySettingsService : IPropertySettingsService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    
    public PropertySettingsService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public Task<Response<PropertyInfoDto>> GetPropertyInfo(long companyId, long propertyId)
    {
        return _httpService.Get<PropertyInfoDto>(ApiRoutes.Properties.GetProperty(companyId, propertyId));
    }

    /// <summary>
    /// Uses PUT and expects the update DTO type back in the response.
    /// </summary>
    public Task<Response<PropertyInfoUpdateDto>> EditPropertyInfo(long companyId, long propertyId, PropertyInfoUpdateDto dto)
    {
        return _httpService.Put<PropertyInfoUpdateDto>(ApiRoutes.Properties.UpdateProperty(companyId, propertyId), dto);
    }

    public Task<bool> DeleteProperty(long propertyId)
    {
        return _httpService.Delete(ApiRoutes.Properties.DeleteProperty(propertyId));
    }
    
    public async Task<byte[]> GetPropertyQrCode(long propertyId, bool withFrame)
    {
        // String interpolation formats the bool, so withFrame=true appends ?withFrame=True to the
        // check-in QR route.
        var response = await _httpService.Get<byte[]>($"{ApiRoutes.Properties.GetCheckInQr(propertyId)}?withFrame={withFrame}");
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
}
