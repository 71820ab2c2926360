/*
 * Builds the side-bar navigation for a user: the public GetContent checks the user and delegates
 * to a static builder that assembles the entries. The dashboard group comes first, an invite link
 * is added only for company admins, and a community entry comes last. The community entry is a
 * group of links or a single link, depending on the user's company state. No widget is shown.
 */
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Models;
using static Brirobex.WebBlazor.Components.Nav.Widgets.WidgetBox;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Services.SideBar;

public class OsiSideBar : AbstractSideBar
{
    public override SideBarContent GetContent(UserInfoDto user)
    {
        // Throwing here keeps a null user from reaching the property reads in the builders below.
        ArgumentNullException.ThrowIfNull(user);

        return GetOsiCompanySideBarContent(user);
    }

    private static SideBarContent GetOsiCompanySideBarContent(UserInfoDto user)
    {
        // Entries appear in the order they are added, so a non-admin gets two entries (dashboard,
        // community) and an admin gets three, with the invite link in the middle.
        var items = new List<AbstractNavItem> { GetDashboardSection() };

        if (user.IsCompanyAdmin)
        {
            items.Add(GetOsiConfigureSection());
        }

        items.Add(GetCommunitySection(user));

        return new SideBarContent { NavItems = items, WidgetType = WidgetType.None };
    }

    private static NavGroup GetDashboardSection()
    {
        return new NavGroup
        {
            Icon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M7.5,21H2V9h5.5V21z M14.75,3h-5.5v18h5.5V3z M22,11h-5.5v10H22V11z\"/></g>",
            Name = Resource.Dashboard,
            Items = new List<NavItem>
            {
                new NavItem("dashboard/osi", Resource.Dashboard)
                {
                    ActiveForUrls = new List<string> { "/dashboard/osi" }
                },
                new NavItem("ConnectionTracing", Resource.ConnectionTracing)
                {
                    ActiveForUrls = new List<string> { "/ConnectionTracing" }
                }
            }
        };
    }

    private static NavItem GetOsiConfigureSection()
    {
        return new NavItem("invite/osi", Resource.Invite, "icon-send-01")
        {
            ActiveForUrls = new List<string> { "/invite/osi" }
        };
    }

    private static AbstractNavItem GetCommunitySection(UserInfoDto user)
    {
        // Both checks are needed because the documents link reads ActiveCompanyId.Value, so an
        // admin without an active company falls through to the single link.
        if (user.ActiveCompanyId.HasValue && user.IsCompanyAdmin)
        {
            return new NavGroup
            {
                Icon = "icon-users-01",
                Name = Resource.NavCommunity,
                Items = new List<NavItem>
                {
                    new NavItem(PageUrls.Community.InternalUsers, Resource.Internal),
                    new NavItem(PageUrls.Community.Documents(user.ActiveCompanyId.Value), Resource.Documents)
                },
                ActiveForUrls = new List<string> { "/community" }
            };
        }
        else
        {
            // The fallback keeps the same title and icon as the group.
            return new NavItem("Company", Resource.NavCommunity, "icon-users-01");
        }
    }
}
