/*
 * Switches a property's kiosk QR check-in and notify-host settings on or off, and reads its kiosk
 * settings.
 */
using Portable.Dtos.Kiosk;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IKioskSettingsService
{
    Task<bool> UpdateQrCheckInSetting(long propertyId, bool enabled);
    Task<bool> UpdateNotifyHostSetting(long propertyId, bool enabled);
    Task<KioskSettingsDto> GetKioskSettingsInfo(long propertyId);
}
