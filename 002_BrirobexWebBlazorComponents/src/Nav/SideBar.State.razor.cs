/*
 * Declares one parameter, four injected services and three private fields, with no logic of their
 * own.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Nav;

/// <summary>
/// The parameter, services and state the side bar's markup and handlers use.
/// </summary>
public partial class SideBar
{
    [Parameter] public UserInfoDto UserInfo { get; set; }

    [Inject] private INavMenuService NavMenuService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private IBrowserViewportService BrowserViewportService { get; set; }
    [Inject] private ISettings Settings { get; set; }

    /// <summary>
    /// All three start at their defaults: the drawer flag is false, and the content and selected
    /// group are null until other parts of the class set them.
    /// </summary>
    private bool _drawerOpen;
    private SideBarContent _navContent;
    private AbstractNavItem _selectedNavGroup;
}
