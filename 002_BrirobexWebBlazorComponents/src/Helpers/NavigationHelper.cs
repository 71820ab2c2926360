/*
 * Sends the user to an app store path chosen by device type, or else to a join page.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Constants;
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Components.Helpers;

public class NavigationHelper : INavigationHelper
{
    public void DownloadAppRedirectFromDeviceType(NavigationManager navManager, ISettings settings, string deviceType, SetPasswordDto setPasswordDto)
    {
        // Matching is exact and case-sensitive. Other values use the pre-user join URL only when
        // the DTO has a nonzero PreUserId and a non-blank AuthCode. A null DTO fails the pattern
        // and gets the plain join page.
        var storePath = deviceType switch
        {
            "iOS" => settings.StorePathIos,
            "android" => settings.StorePathAndroid,
            _ => setPasswordDto is { PreUserId: not 0 } && !string.IsNullOrWhiteSpace(setPasswordDto.AuthCode) ? PageUrls.PreUserJoinBrirobex(setPasswordDto.PreUserId, setPasswordDto.AuthCode) : PageUrls.JoinBrirobex
        };
        navManager.NavigateTo(storePath);
    }
}
