/*
 * Declares one redirect call that takes a NavigationManager, ISettings, a device type string and a
 * SetPasswordDto.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Components.Helpers;

public interface INavigationHelper
{
    void DownloadAppRedirectFromDeviceType(NavigationManager navManager, ISettings settings, string deviceType, SetPasswordDto setPasswordDto);
}
