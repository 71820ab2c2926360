using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos.User;
using static Brirobex.WebBlazor.Components.Nav.Widgets.WidgetBox;

namespace Brirobex.WebBlazor.Client.Services.SideBar;

/// <summary>
/// Sidebar of users whose active company is not an OSI. Each entry is shown only to the users the
/// page behind it lets in. The claim and suggested property entries need server lookups: they are
/// fetched once per user and again whenever the property services report a change, and
/// NavMenuChanged then asks for the menu to be rebuilt.
/// </summary>
public class NormalSideBar : AbstractSideBar
{
    private const string DashboardIcon =
        "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M7.5,21H2V9h5.5V21z M14.75,3h-5.5v18h5.5V3z M22,11h-5.5v10H22V11z\"/></g>";

    private readonly ISuggestedPropertyService _suggestedPropertyService;
    private readonly IClaimablePropertyService _claimablePropertyService;

    /// <summary>
    /// The user the property lookups were last started for; null until the first menu is built and
    /// again after a log off.
    /// </summary>
    private long? _lookupUserId;
    private bool _hasClaimableProperties;
    private int _suggestedPropertiesCount;

    public NormalSideBar(ISuggestedPropertyService suggestedPropertyService,
        IClaimablePropertyService claimablePropertyService,
        IVisitedPropertiesService visitedPropertiesService,
        IUserService userService)
    {
        _suggestedPropertyService = suggestedPropertyService;
        _claimablePropertyService = claimablePropertyService;

        _suggestedPropertyService.SuggestedPropertiesChanged += PropertyAlertsChanged;
        _claimablePropertyService.ClaimablePropertiesChanged += PropertyAlertsChanged;
        visitedPropertiesService.VisitedPropertiesChanged += (_, _) => NavMenuChanged?.Invoke(this, EventArgs.Empty);
        userService.UserLoggedOff += UserLoggedOff;
    }

    public override SideBarContent GetContent(UserInfoDto user)
    {
        ArgumentNullException.ThrowIfNull(user);

        if (_lookupUserId != user.UserId)
        {
            // The menu is built at once from what is known; the lookups rebuild it when they end.
            _lookupUserId = user.UserId;
            LoadPropertyAlerts().FireForgetSafely();
        }

        var items = new List<AbstractNavItem>();
        if (user.ActiveCompanyId.HasValue)
        {
            items.Add(new NavItem(PageUrls.Dashboard, Resource.Dashboard, DashboardIcon));
        }

        items.Add(GetPropertiesSection(user));

        if (user.ActiveCompanyId.HasValue)
        {
            var companyId = user.ActiveCompanyId.Value;
            if (user.IsCompanyAdmin || user.IsPropertyAdminInAnyTeamForActiveCompany)
            {
                items.Add(new NavItem(PageUrls.WhosHere, Resource.WhosHere, "icon-users-01"));
            }

            items.Add(GetHealthAndSafetySection(user, companyId));

            if (user.IsCompanyAdmin || user.IsTeamLeader || user.IsPropertyAdminInAnyTeamForActiveCompany)
            {
                items.Add(GetCommunitySection(user, companyId));
            }

            if (user.IsCompanyAdmin || user.IsTeamLeader || user.IsPropertyAdminInAnyTeamForAnyCompany)
            {
                items.Add(new NavItem(PageUrls.Reporting, Resource.Reporting, "icon-bar-chart-05"));
            }
        }

        if (user.IsSystemAdmin)
        {
            items.Add(GetSysAdminSection());
        }

        // A company in (or past) its trial gets the trial widget; with no trial state there is none.
        var widgetType = user.ActiveCompanyId.HasValue && user.CompanyTrialState.HasValue ? WidgetType.InTrial : WidgetType.None;

        return new SideBarContent { NavItems = items, WidgetType = widgetType };
    }

    private NavGroup GetPropertiesSection(UserInfoDto user)
    {
        var items = new List<NavItem> { new NavItem(PageUrls.ManagedProperties(), Resource.NavPropertiesManaged) };

        if (user.CanSeeVisitedProperties)
        {
            items.Add(new NavItem(PageUrls.VisitedProperties(), Resource.NavPropertiesVisited));
        }

        if (_hasClaimableProperties)
        {
            items.Add(new NavItem("properties/claim", Resource.NavPropertiesClaim));
        }

        if (_suggestedPropertiesCount > 0)
        {
            items.Add(new NavItem(PageUrls.LinkSuggestedProperties, Resource.SuggestedProperties)
            {
                ChipString = _suggestedPropertiesCount.ToString()
            });
        }

        return new NavGroup
        {
            Icon = "icon-home-02",
            Name = Resource.NavProperties,
            Items = items,
            HasAlerts = _hasClaimableProperties || _suggestedPropertiesCount > 0,
            ActiveForUrls = new List<string> { "/properties" }
        };
    }

    private static NavGroup GetHealthAndSafetySection(UserInfoDto user, long companyId)
    {
        var items = new List<NavItem>
        {
            // SideBarNavItem knows the tasks entry by this name and clears the task filter on it.
            new NavItem(PageUrls.Tasks.List(), Resource.TasksHeader),
            new NavItem(PageUrls.Companies.Risks(companyId), Resource.Risks)
        };

        if (user.ActiveCompanyHasCompanyIncidentsEnabled && (user.IsCompanyAdmin || user.IsPropertyAdminInAnyTeamForAnyCompany))
        {
            items.Add(new NavItem(PageUrls.Companies.Incidents(companyId), Resource.Incidents));
        }

        return new NavGroup
        {
            Icon = "icon-medical-cross",
            Name = Resource.NavHealthAndSafety,
            Items = items,
            ActiveForUrls = new List<string> { "/tasks", $"/companies/{companyId}/risk", $"/companies/{companyId}/incidents" }
        };
    }

    private static NavGroup GetCommunitySection(UserInfoDto user, long companyId)
    {
        // Only company admins see the users tab, so the others enter the internal page on teams.
        var items = new List<NavItem>
        {
            new NavItem(user.IsCompanyAdmin ? PageUrls.Community.InternalUsers : PageUrls.Community.InternalTeams, Resource.Internal)
            {
                ActiveForUrls = new List<string> { "/" + PageUrls.Community.Internal }
            }
        };

        if (user.IsCompanyAdmin)
        {
            items.Add(new NavItem(PageUrls.Community.Contractors(companyId), Resource.Contractors));
            items.Add(new NavItem(PageUrls.Community.Documents(companyId), Resource.Documents));
        }

        return new NavGroup
        {
            Icon = "icon-users-01",
            Name = Resource.NavCommunity,
            Items = items,
            ActiveForUrls = new List<string> { "/community" }
        };
    }

    private static NavGroup GetSysAdminSection()
    {
        return new NavGroup
        {
            Icon = "icon-settings-01",
            Name = Resource.NavSysAdmin,
            Items = new List<NavItem>
            {
                new NavItem(PageUrls.OldSysAdmin.SetUserToAccess, Resource.NavSysAdminAccess),
                new NavItem(PageUrls.OldSysAdmin.AdminUsers, Resource.NavSysAdminAdminUsers),
                new NavItem(PageUrls.SysAdmin.Companies, Resource.NavSysAdminCompanies),
                new NavItem(PageUrls.SysAdmin.DataManagement, Resource.NavSysAdminDataManagement),
                new NavItem(PageUrls.SysAdmin.Analytics, Resource.NavSysAdminAnalytics),
                new NavItem(PageUrls.SysAdmin.PropertyMap, Resource.NavSysAdminMap),
                new NavItem(PageUrls.OldSysAdmin.StatusBanner, Resource.NavSysAdminStatusBanner)
            },
            ActiveForUrls = new List<string> { "/SystemMaintenance", "/system-maintenance" }
        };
    }

    private void PropertyAlertsChanged(object sender, EventArgs e)
    {
        LoadPropertyAlerts().FireForgetSafely();
    }

    private void UserLoggedOff(object sender, EventArgs e)
    {
        // The next user to log in gets lookups of their own.
        _lookupUserId = null;
        _hasClaimableProperties = false;
        _suggestedPropertiesCount = 0;
    }

    private async Task LoadPropertyAlerts()
    {
        var claimableTask = _claimablePropertyService.UserHasAnyClaimableProperties();
        var suggestedCountTask = _suggestedPropertyService.GetSuggestedPropertiesCount();

        _hasClaimableProperties = await claimableTask;
        _suggestedPropertiesCount = await suggestedCountTask;

        NavMenuChanged?.Invoke(this, EventArgs.Empty);
    }
}
