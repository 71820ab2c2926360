/*
 * Code-behind for a property's teams tab: it loads the signed-in user, then the property's teams
 * and summary, and sends the user home whenever they are neither a company admin nor a property
 * admin on one of the listed teams. Search text filters teams and members by name, and clicking a
 * row toggles that team's expanded view. Removing a team calls the service, drops the team from
 * the local list and checks access again, since the user's admin rights may have come from that
 * team.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Teams;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using Portable.Dtos.User;
using ButtonSize = Brirobex.WebBlazor.Components.Enums.ButtonSize;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public partial class PropertyTeamsTab
{
    private const int PageSize = 20;
    private UserInfoDto _user = new();
    private List<PropertyTeamDto> _propertyTeams = new();
    private PropertySummaryDto _property;
    private bool _loading;
    private string _searchText;
    private bool _addPropertyTeamDialogVisible;
    private bool _deleteTeamDialogVisible;
    private PropertyTeamDto _teamToRemove;
    /// <summary>
    /// Expanded state keyed by TeamId; every loaded team is reset to false unless a reload asks to
    /// keep views open.
    /// </summary>
    private Dictionary<long, bool> _isTeamViewExpanded = new();

    [Inject]
    private IFeatureFlagService FeatureFlagService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private IPropertyService PropertyService { get; set; }

    [Inject]
    private IPropertyTeamService PropertyTeamService { get; set; }

    [CascadingParameter]
    public long PropertyId { get; set; }
    
    [Parameter]
    public bool IsUnlocked { get; set; }

    /// <summary>
    /// Editing requires the team to belong to the user's active company, and the user must be a
    /// company admin or a member of that team flagged as property admin or team leader.
    /// </summary>
    private bool CanEditTeam(PropertyTeamDto team) =>
        team.CompanyId == _user.ActiveCompanyId &&
        (_user.IsCompanyAdmin
         || team.PropertyTeamMembers.Any(m => m.UserId == _user.UserId && (m.IsPropertyAdmin || m.IsTeamLeader)));

    /// <summary>
    /// Being only a team leader does not grant access; this is evaluated against the current
    /// in-memory list, so it changes as teams are removed or reloaded.
    /// </summary>
    private bool UserCanAccessPage => _user.IsCompanyAdmin
                                      || _propertyTeams.Any(t => t.PropertyTeamMembers.Any(m => m.UserId == _user.UserId && m.IsPropertyAdmin));

    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        _user = await UserService.GetLoggedInUserAsync(false);

        await LoadTableData();
        
        _loading = false;
    }

    private async Task RemoveTeam(PropertyTeamDto team)
    {
        var success = await PropertyTeamService.RemoveTeamFromProperty(PropertyId, team.TeamId);

        if (!success)
        {
            Snackbar.Add(Resource.CouldntRemove, Severity.Error);
            return;
        }

        // Updates the list in place rather than reloading; removal matches this exact instance
        // from the list.
        _propertyTeams.Remove(team);
        
        // The property name may be null here if its summary never loaded.
        Snackbar.Add(string.Format(Resource.RemovedTeamFormat, team.TeamName, _property?.Name), Severity.Success);

        if (!UserCanAccessPage)
        {
            NavigationManager.NavigateToHome();
        }
    }

    private bool FilterTeams(PropertyTeamDto team)
    {
        // A blank or whitespace search shows every team.
        if (string.IsNullOrWhiteSpace(_searchText))
        {
            return true;
        }

        // A team matches on its own name, its company name, or the full name of any of its
        // members.
        return (team.TeamName.MatchesFilter(_searchText))
               || (team.CompanyName.MatchesFilter(_searchText))
               || (team.PropertyTeamMembers.Any(m => m.FullName.MatchesFilter(_searchText)));
    }

    private bool FilterMembers(TeamMemberDto teamMember)
    {
        if (string.IsNullOrWhiteSpace(_searchText))
        {
            return true;
        }

        return (teamMember.FullName.MatchesFilter(_searchText))
               || (teamMember.TeamName.MatchesFilter(_searchText))
               || (teamMember.CompanyName.MatchesFilter(_searchText));
    }

    private void RowClick(TableRowClickEventArgs<PropertyTeamDto> args)
    {
        if (args?.Item?.TeamId == null)
        {
            return;
        }
        
        _isTeamViewExpanded[args.Item.TeamId] = !_isTeamViewExpanded[args.Item.TeamId];
    }

    /// <summary>
    /// Teams are fetched before the access check because UserCanAccessPage reads _propertyTeams.
    /// </summary>
    private async Task LoadTableData(bool closeTeamViews = true)
    {
        _propertyTeams = await PropertyTeamService.GetPropertyTeams(PropertyId);
        _property = await PropertyService.GetPropertySummaryById(PropertyId);
        
        // Passing false keeps existing expansion so open team views stay open after an edit.
        if (closeTeamViews)
        {
            foreach (var team in _propertyTeams)
            {
                _isTeamViewExpanded[team.TeamId] = false;
            }
        }
        
        if (!UserCanAccessPage)
        {
            NavigationManager.NavigateToHome();
        }
    }

    private async Task TeamInfoChanged()
    {
        // This check uses the list from before the reload; LoadTableData repeats it with fresh
        // data.
        if (!UserCanAccessPage)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        await LoadTableData(false);
    }
    
    private string GetTeamUrl(long companyId, long teamId) => PageUrls.Community.Team(companyId, teamId);
}
