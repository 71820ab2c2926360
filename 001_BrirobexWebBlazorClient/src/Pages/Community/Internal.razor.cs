/*
 * Internal community page with users, teams and team-locator tabs, each gated by flags on the
 * logged-in user. Initialization loads the user and sends anyone without an active company or any
 * accessible tab home with a warning. After each render the tab named in the URL is activated, and
 * switching tabs navigates to that tab's URL, so the address and the selected tab stay in step.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Network;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Community;

[Route("/community/internal/{*TabRoute}")]
public partial class Internal
{
    /// <summary>
    /// Catch-all segment: "/community/internal/teams" gives "teams", and the bare path gives null.
    /// </summary>
    [Parameter]
    public string? TabRoute { get; set; }

    private bool _loaded;
    private UserInfoDto? _user;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;

    /// <summary>
    /// A null user matches none of these property patterns, so every permission below is false
    /// until the user is loaded.
    /// </summary>
    private bool CanAccessUsers => _user is { IsCompanyAdmin: true };

    private bool CanAccessTeams => _user is { IsActiveCompanyOsi: false } and ({ IsCompanyAdmin: true } or { IsTeamLeader: true } or { IsPropertyAdminInAnyTeamForActiveCompany: true });

    private bool CanAccessTeamLocator => _user is { IsActiveCompanyOsi: false, ActiveCompanyHasTeamLocator: true } and ({ IsCompanyAdmin: true } or { IsTeamLeader: true });

    private bool HasAccess => CanAccessUsers || CanAccessTeams || CanAccessTeamLocator;

    private ViewTabs? _tabs;
    private ViewTab? _usersTab;
    private ViewTab? _teamsTab;
    private ViewTab? _teamLocatorTab;

    private long _companyId;

    protected override async Task OnInitializedAsync()
    {
        _loaded = false;

        _user = await UserService.GetLoggedInUserAsync(false);

        // On rejection _loaded stays false, so OnAfterRenderAsync never touches the tabs.
        if (_user.ActiveCompanyId == null || !HasAccess)
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavManager.NavigateToHome();
            return;
        }

        _companyId = _user.ActiveCompanyId.Value;

        _loaded = true;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (_loaded)
        {
            var viewTab = GetTabFromTabRoute(TabRoute);
            if (viewTab != null)
            {
                // Skipping a tab that is already active avoids re-activating it on every render.
                if (_tabs?.ActiveTab != viewTab)
                {
                    _tabs?.ActivatePage(viewTab);
                }
            }
        }
    }

    private void ActiveTabChanged()
    {
        // A route not in the switch maps to null, and then nothing navigates.
        var fullRoute = GetFullUrlFromTabRoute(_tabs!.ActiveTab?.Route);
        if (!string.IsNullOrWhiteSpace(fullRoute))
        {
            NavManager.NavigateTo(fullRoute);
        }
    }

    private static string? GetFullUrlFromTabRoute(string? tabRoute)
    {
        return tabRoute switch
        {
            "users" => PageUrls.Community.InternalUsers,
            "teams" => PageUrls.Community.InternalTeams,
            "team-locator" => PageUrls.Community.InternalTeamLocator,
            _ => null,
        };
    }

    /// <summary>
    /// Unknown or unpermitted routes fall back to the first allowed tab in the order users, teams,
    /// team locator; for example, "users" for a team leader who is not a company admin and has
    /// IsActiveCompanyOsi false yields the teams tab.
    /// </summary>
    private ViewTab? GetTabFromTabRoute(string? tabRoute)
    {
        return tabRoute switch
        {
            "users" when CanAccessUsers => _usersTab,
            "teams" when CanAccessTeams => _teamsTab,
            "team-locator" when CanAccessTeamLocator => _teamLocatorTab,
            _ => CanAccessUsers ? _usersTab : CanAccessTeams ? _teamsTab : CanAccessTeamLocator ? _teamLocatorTab : null,
        };
    }
}
