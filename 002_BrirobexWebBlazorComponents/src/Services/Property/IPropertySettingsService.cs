/*
 * Declares reading and editing a property's info scoped by company, deleting by property id alone,
 * and fetching the property's QR code as raw bytes, optionally with a frame.
 */
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IPropertySettingsService
{
    Task<Response<PropertyInfoDto>> GetPropertyInfo(long companyId, long propertyId);
    Task<Response<PropertyInfoUpdateDto>> EditPropertyInfo(long companyId, long propertyId, PropertyInfoUpdateDto dto);
    Task<bool> DeleteProperty(long propertyId);
    Task<byte[]> GetPropertyQrCode(long propertyId, bool withFrame);
}
