/*
 * Abstract sidebar that builds SideBarContent for a given UserInfoDto and exposes a NavMenuChanged
 * handler.
 */
using System;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Services.SideBar;

public abstract class AbstractSideBar
{
    public EventHandler NavMenuChanged;

    public abstract SideBarContent GetContent(UserInfoDto user);
}
