/*
 * Chooses the sidebar and the default landing URL for the signed-in user. Two sidebars are built
 * once in the constructor, and their change events are forwarded through this service's own
 * NavMenuChanged event. GetSideBarContent selects the OSI or the normal sidebar from the user's
 * active company and records that choice in Sidebar.
 */
using System;
using Brirobex.WebBlazor.Client.Services.SideBar;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Services;

public class NavMenuService : INavMenuService
{
    private readonly NormalSideBar _normalSideBar;
    private readonly OsiSideBar _osiSideBar;
    public AbstractSideBar Sidebar { get; private set; }

    public event EventHandler NavMenuChanged;

    public NavMenuService(ISuggestedPropertyService suggestedPropertyService, 
        IClaimablePropertyService claimablePropertyService, 
        IVisitedPropertiesService visitedPropertyService, 
        IUserService userService)
    {
        _normalSideBar = new NormalSideBar(suggestedPropertyService,
            claimablePropertyService,
            visitedPropertyService, 
            userService);
        
        // Removing the handler before adding it keeps a single subscription, so each sidebar
        // change raises NavMenuChanged only once.
        _normalSideBar.NavMenuChanged -= UpdateNavContent;
        _normalSideBar.NavMenuChanged += UpdateNavContent;

        _osiSideBar = new OsiSideBar();
        _osiSideBar.NavMenuChanged -= UpdateNavContent;
        _osiSideBar.NavMenuChanged += UpdateNavContent;
    }

    /// <summary>
    /// The checks run in order: a null user gets the logout URL, and an OSI active company comes
    /// before system admin. A system admin whose active company is OSI therefore lands on the OSI
    /// dashboard. A user with no active company falls through to the managed properties page.
    /// </summary>
    public string NoUrlRedirect(UserInfoDto user)
    {
        if (user == null)
        {
            return PageUrls.Logout();
        }
        
        if (user.IsActiveCompanyOsi)
        {
            return "dashboard/osi";
        }

        if (user.IsSystemAdmin)
        {
            return "SystemMaintenance/SetUserToAccess";
        }

        if (user.ActiveCompanyId != null)
        {
            return "dashboard";
        }

        return PageUrls.ManagedProperties(null);
    }

    public SideBarContent GetSideBarContent(UserInfoDto user)
    {
        // The user must not be null, because it is dereferenced here. Sidebar is overwritten on
        // every call, so it always reflects the last user passed in.
        Sidebar = user.IsActiveCompanyOsi ? _osiSideBar : _normalSideBar;
        return Sidebar.GetContent(user);
    }


    private void UpdateNavContent(object sender, EventArgs e)
    {
        // Re-raises the event with this service as the sender, so listeners do not need to know
        // which sidebar changed.
        NavMenuChanged?.Invoke(this, EventArgs.Empty);
    }
}
