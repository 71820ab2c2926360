/*
 * Edits a team's name, subscription level and per-member roles. Each parameter set copies the team
 * into working state plus a baseline snapshot, and saving is allowed only while the form is valid
 * and something differs. On save, the member flags become membership id lists sent to the team
 * service. Afterwards the user is sent home if they lost access, or the parent is notified.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebShared.Enums;
using Portable.Dtos.User;
using Portable.Dtos.Teams;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Teams;
public partial class TeamGeneralSettingsTab : ComponentBase
{
    [Parameter] public TeamDto Team { get; set; } = null!;
    [Parameter] public EventCallback OnSettingsChanged { get; set; }

    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private ITeamService TeamService { get; set; } = null!;

    private TeamUpdateDto _teamUpdateDto { get; set; } = new();
    private List<TeamMemberSettings> _selectableTeamMembers { get; set; } = [];
    private List<TeamMemberSettings> _originalTeamMemberSettings { get; set; } = [];

    private bool _isFormValid;
    private MudForm? _formRef;

    private bool _loading;

    private bool SaveEnabled => _isFormValid
                                && (!_teamUpdateDto.Name.Equals(Team.Name) ||
                                    Team.SubscriptionLevel != _teamUpdateDto.SubscriptionLevel ||
                                    !_selectableTeamMembers.SequenceEqual(_originalTeamMemberSettings,
                                        new TeamMemberSettingsEqualityComparer()));

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // This is rebuilt on every parameter set, so any unsaved edits are replaced by the
        // incoming team's values.
        _teamUpdateDto = new TeamUpdateDto
        {
            Name = Team.Name,
            SubscriptionLevel = Team.SubscriptionLevel
        };

        // OrderBy on the negated flag sorts false before true, so leaders come first; the stable
        // sort keeps the remaining members in their original order.
        _selectableTeamMembers = Team.Members
            .Select(m => new TeamMemberSettings
            {
                TeamMembershipId = m.TeamMembershipId,
                Name = m.FullName,
                IsTeamLeader = m.IsTeamLeader,
                IsPropertyAdmin = m.IsPropertyAdmin,
                CheckInNotificationsEnabled = !m.IsCheckInNotificationsDisabled,
            })
            .OrderBy(m => !m.IsTeamLeader)
            .ToList();
        
        // The baseline holds Copy() results rather than the same entries, so edits to the working
        // list don't also change what SaveEnabled compares against.
        _originalTeamMemberSettings = _selectableTeamMembers.Select(m => m.Copy()).ToList();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // Validation runs after every render without awaiting, which keeps _isFormValid current;
        // the null check covers renders before the form reference is captured.
        _formRef?.Validate().FireForgetSafely();
    }

    private async Task UpdateTeamDetails()
    {
        // The form is validated again here, so a stale valid flag cannot let an invalid form be
        // sent.
        await _formRef!.Validate();
        if (!_isFormValid)
        {
            return;
        }

        _loading = true;
        
        _teamUpdateDto.LeaderTeamMembershipIds = _selectableTeamMembers
            .Where(m => m.IsTeamLeader)
            .Select(m => m.TeamMembershipId)
            .ToList();

        _teamUpdateDto.PropertyAdminTeamMembershipIds = _selectableTeamMembers
            .Where(m => m.IsPropertyAdmin)
            .Select(m => m.TeamMembershipId)
            .ToList();

        _teamUpdateDto.CheckInNotificationsEnabledMembershipIds = _selectableTeamMembers
            .Where(m => m.CheckInNotificationsEnabled)
            .Select(m => m.TeamMembershipId)
            .ToList();

        var updatedTeam = await TeamService.UpdateTeam(Team.Id, _teamUpdateDto);

        if (updatedTeam is not null)
        {
            Snackbar.Add(Resources.Resource.Saved, Severity.Success);
        
            if (!await UserHasAccessToPage(updatedTeam))
            {
                // this handles the case where a user makes themselves unable to have access to this page
                // e.g. by making a property admin into a regular member
                NavigationManager.NavigateToHome();
                return;
            }
        
            await OnSettingsChanged.InvokeAsync();
        }

        // This is reached after a null update result or after the callback; the redirect branch
        // returns before it.
        _loading = false;

    }

    private async Task<bool> UserHasAccessToPage(TeamDto updatedTeam)
    {
        var loggedInUser = await UserService.GetLoggedInUserAsync();
        var teamMember = updatedTeam.Members.FirstOrDefault(m => m.UserId == loggedInUser.UserId);
        // && binds tighter than ||. A company admin always passes. A member who is neither a
        // property admin nor a leader fails, and so does a user missing from Members.
        return loggedInUser.IsCompanyAdmin
               || teamMember is not null && (teamMember.IsPropertyAdmin || teamMember.IsTeamLeader);
    }
}
