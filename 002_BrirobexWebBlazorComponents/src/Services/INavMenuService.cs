/*
 * Builds sidebar content and a fallback redirect string from a user, and exposes NavMenuChanged
 * for callers that track menu changes.
 */
using Portable.Dtos.User;
using System;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface INavMenuService
    {
        event EventHandler NavMenuChanged;

        SideBarContent GetSideBarContent(UserInfoDto user);
        string NoUrlRedirect(UserInfoDto user);
    }
}
