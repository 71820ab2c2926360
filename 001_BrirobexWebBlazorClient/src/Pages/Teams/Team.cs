/*
 * Renders one team of a company as a routed Blazor page, built by hand in BuildRenderTree, with
 * tabs for members, properties and settings, a header with search and action buttons, and two
 * dialogs for adding members and assigning properties. OnInitializedAsync checks the user's active
 * company against the route, loads the user, then calls UpdateStates, which fetches the team plus
 * the members and properties still available to it. Every child callback that reports a change
 * runs UpdateStates, which re-fetches all three. Dialog visibility and search text are two-way
 * bound through value/changed parameter pairs, and tab references captured during rendering let
 * code switch tabs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs.Teams;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Teams;
using Portable.Dtos.Teams;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Teams
{
    /// <summary>
    /// The long constraints mean a URL with non-numeric ids does not match this page at all.
    /// </summary>
    [Route("/companies/{CompanyId:long}/teams/{TeamId:long}")]
    public class Team : ComponentBase
    {
        [Inject]
        private IUserService UserService { get; set; }

        [Inject]
        private ITeamService TeamService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter]
        public long TeamId { get; set; }

        /// <summary>
        /// Null until the team is loaded, and also null if the loaded DTO has no member list.
        /// </summary>
        private List<TeamMemberDto> TeamMembers => _teamDto?.Members;

        private TeamDto _teamDto;

        /// <summary>
        /// Both lists start empty and are then replaced whole by UpdateStates, never edited in
        /// place.
        /// </summary>
        private List<SelectableCompanyMember> _availableCompanyMembers = new List<SelectableCompanyMember>();
        private List<SelectablePropertyModel> _availableProperties = new List<SelectablePropertyModel>();

        /// <summary>
        /// One value shared by the header search bar and both the members and properties tabs;
        /// ActiveTabChanged resets it to null.
        /// </summary>
        private string _searchText;

        /// <summary>
        /// Turns true only after the first UpdateStates has finished, and gates rendering of the
        /// dialogs and the tab strip.
        /// </summary>
        private bool _loaded = false;
        private bool _isAddMemberDialogVisible = false;
        private bool _isAssignPropertyDialogVisible = false;

        /// <summary>
        /// Filled by AddComponentReferenceCapture during rendering, so these stay null until the
        /// tabs have rendered; _propertiesTab also stays null whenever the properties tab is left
        /// out.
        /// </summary>
        private ViewTabs _tabs;
        private ViewTab _settingsTab;
        private ViewTab _propertiesTab;

        /// <summary>
        /// Null until OnInitializedAsync has loaded it; while null, UserHasPropertyAdminRights
        /// returns false.
        /// </summary>
        private UserInfoDto _user;

        /// <summary>
        /// The sequence numbers must stay fixed for each source position, because Blazor's diffing
        /// matches frames by them across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (_loaded)
            {
                builder.OpenComponent<AddTeamMemberDialog>(0);
                builder.AddComponentParameter(1, "CompanyId", CompanyId);
                builder.AddComponentParameter(2, "TeamId", TeamId);
                // Adding a member triggers a full refresh, so the member list and the
                // available-member list stay consistent.
                builder.AddComponentParameter(3, "MemberAdded", EventCallback.Factory.Create(this, UpdateStates));
                builder.AddComponentParameter(4, "SelectableCompanyMembers", _availableCompanyMembers);
                builder.AddComponentParameter(5, "IsVisible", _isAddMemberDialogVisible);
                // Writing back false when the dialog closes itself matters: otherwise the field
                // stays true and the next re-render would reopen the dialog.
                builder.AddComponentParameter(6, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => _isAddMemberDialogVisible = value));
                builder.CloseComponent();

                builder.OpenComponent<AssignPropertyDialog>(8);
                builder.AddComponentParameter(9, "TeamId", TeamId);
                builder.AddComponentParameter(10, "SelectableProperties", _availableProperties);
                builder.AddComponentParameter(11, "PropertyAssigned", EventCallback.Factory.Create(this, AssignedPropertiesChanged));
                builder.AddComponentParameter(12, "IsVisible", _isAssignPropertyDialogVisible);
                builder.AddComponentParameter(13, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => _isAssignPropertyDialogVisible = value));
                builder.CloseComponent();
            }

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "d-flex flex-column pa-4 pa-lg-8");

            builder.OpenComponent<PageHeader>(16);
            // Shows an empty header while _teamDto is still null.
            builder.AddComponentParameter(17, "Header", _teamDto?.Name ?? "");
            builder.AddComponentParameter(18, "ShowSearchbar", true);
            builder.AddComponentParameter(19, "ShowDivider", false);
            builder.AddComponentParameter(20, "BackButtonClicked", EventCallback.Factory.Create(this, ReturnToTeams));
            // Compared by reference with the captured settings tab. Before the tabs render, both
            // sides are null, so null == null disables search until loading completes.
            builder.AddComponentParameter(21, "SearchDisabled", _tabs?.ActiveTab == _settingsTab);
            builder.AddComponentParameter(22, "SearchText", _searchText);
            builder.AddComponentParameter(23, "SearchTextChanged", EventCallback.Factory.Create<string>(this, (string value) => _searchText = value));
            builder.AddAttribute(24, "HeaderActions", (RenderFragment)(headerBuilder =>
            {
                // Only company admins, or team members flagged as property admins, get the
                // assign-property button.
                if (UserHasPropertyAdminRights())
                {
                    headerBuilder.OpenComponent<BrirobexButton>(25);
                    headerBuilder.AddComponentParameter(26, "Type", ButtonType.Secondary);
                    headerBuilder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAssignPropertyDialog));
                    headerBuilder.AddComponentParameter(28, "StartIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>");
                    headerBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.AddContent(30, Resource.AddProperty);
                    }));
                    headerBuilder.CloseComponent();
                }

                headerBuilder.OpenComponent<BrirobexButton>(31);
                headerBuilder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAddMemberDialog));
                headerBuilder.AddComponentParameter(33, "StartIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>");
                headerBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddContent(35, Resource.AddToTeam);
                }));
                headerBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The tab strip is built only after loading, so every tab receives a loaded _teamDto.
            if (_loaded)
            {
                builder.OpenComponent<ViewTabs>(36);
                builder.AddComponentParameter(37, "ActiveTabChanged", EventCallback.Factory.Create(this, ActiveTabChanged));
                builder.AddComponentParameter(38, "Class", "py-4");
                builder.AddComponentParameter(39, "ShowDivider", true);
                builder.AddAttribute(40, "ChildContent", (RenderFragment)(tabsBuilder =>
                {
                    tabsBuilder.OpenComponent<ViewTab>(41);
                    tabsBuilder.AddComponentParameter(42, "Name", Resource.TeamHeader);
                    tabsBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(tabBuilder =>
                    {
                        tabBuilder.OpenComponent<TeamMembersTab>(44);
                        tabBuilder.AddComponentParameter(45, "Team", _teamDto);
                        tabBuilder.AddComponentParameter(46, "TeamMembers", TeamMembers);
                        tabBuilder.AddComponentParameter(47, "OnTeamMembersChanged", EventCallback.Factory.Create(this, UpdateStates));
                        tabBuilder.AddComponentParameter(48, "OnAddTeamMemberClicked", EventCallback.Factory.Create(this, OpenAddMemberDialog));
                        tabBuilder.AddComponentParameter(49, "OnOpenSettingsClicked", EventCallback.Factory.Create(this, OpenSettingsDialog));
                        tabBuilder.AddComponentParameter(50, "Class", "mt-4");
                        tabBuilder.AddComponentParameter(51, "SearchText", _searchText);
                        tabBuilder.AddComponentParameter(52, "SearchTextChanged", EventCallback.Factory.Create<string>(this, (string value) => _searchText = value));
                        tabBuilder.CloseComponent();
                    }));
                    tabsBuilder.CloseComponent();

                    // The properties tab sits between members and settings and exists only for
                    // users with property admin rights.
                    if (UserHasPropertyAdminRights())
                    {
                        tabsBuilder.OpenComponent<ViewTab>(53);
                        tabsBuilder.AddComponentParameter(54, "Name", Resource.Properties);
                        tabsBuilder.AddAttribute(55, "ChildContent", (RenderFragment)(tabBuilder =>
                        {
                            tabBuilder.OpenComponent<TeamPropertiesTab>(56);
                            tabBuilder.AddComponentParameter(57, "Team", _teamDto);
                            tabBuilder.AddComponentParameter(58, "SearchText", _searchText);
                            tabBuilder.AddComponentParameter(59, "OnAddPropertyClicked", EventCallback.Factory.Create(this, OpenAssignPropertyDialog));
                            tabBuilder.AddComponentParameter(60, "OnPropertyUnassigned", EventCallback.Factory.Create(this, UpdateStates));
                            tabBuilder.AddComponentParameter(61, "Class", "mt-4");
                            tabBuilder.CloseComponent();
                        }));
                        tabsBuilder.AddComponentReferenceCapture(62, value => _propertiesTab = (ViewTab)value);
                        tabsBuilder.CloseComponent();
                    }

                    tabsBuilder.OpenComponent<ViewTab>(63);
                    tabsBuilder.AddComponentParameter(64, "Name", Resource.NavSettings);
                    tabsBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(tabBuilder =>
                    {
                        tabBuilder.OpenComponent<TeamSettingsTab>(66);
                        tabBuilder.AddComponentParameter(67, "Team", _teamDto);
                        tabBuilder.AddComponentParameter(68, "OnSettingsChanged", EventCallback.Factory.Create(this, UpdateStates));
                        tabBuilder.AddComponentParameter(69, "Class", "mt-4");
                        tabBuilder.CloseComponent();
                    }));
                    tabsBuilder.AddComponentReferenceCapture(70, value => _settingsTab = (ViewTab)value);
                    tabsBuilder.CloseComponent();
                }));
                builder.AddComponentReferenceCapture(71, value => _tabs = (ViewTabs)value);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Runs before any team data is fetched, so the active-company check comes first.
            await UserService.EnsureLoggedInUserActiveCompanyMatches(CompanyId);
            _user = await UserService.GetLoggedInUserAsync(false);

            // UpdateStates already triggers a render while _loaded is false, showing just the
            // header; the explicit StateHasChanged below renders again with the dialogs and tabs
            // once _loaded is true.
            await UpdateStates();
            _loaded = true;

            await InvokeAsync(StateHasChanged);
        }

        private async Task UpdateStates()
        {
            // The three fetches run one after another; if one throws, the fields after it keep
            // their previous values.
            _teamDto = await TeamService.GetTeam(TeamId);
            _availableCompanyMembers = (await TeamService.GetAvailableCompanyMembersForTeam(TeamId));
            _availableProperties = (await TeamService.GetAvailablePropertiesForTeam(TeamId));
            await InvokeAsync(StateHasChanged);
        }

        private async Task AssignedPropertiesChanged()
        {
            await UpdateStates();
            // Switches to the properties tab after an assignment. This relies on _tabs and
            // _propertiesTab having been captured by an earlier render.
            _tabs.ActivatePage(_propertiesTab);
        }

        private void OpenAddMemberDialog()
        {
            // Only flips the field; the re-render Blazor performs after the event handler passes
            // IsVisible true to the dialog.
            _isAddMemberDialogVisible = true;
        }

        private void OpenAssignPropertyDialog()
        {
            _isAssignPropertyDialogVisible = true;
        }

        private void OpenSettingsDialog()
        {
            // Used by the members tab's settings callback to jump to the captured settings tab
            // rather than opening a separate dialog.
            _tabs.ActivatePage(_settingsTab);
        }

        private void ActiveTabChanged()
        {
            // Clearing the shared text resets the header search box and the search given to each
            // tab whenever the user switches tabs.
            _searchText = null;
        }

        private bool UserHasPropertyAdminRights()
        {
            if (_user is null) {
                return false;
            }

            if (!_user.IsCompanyAdmin) {
                // A user who is not a company admin qualifies only if a team member with the same
                // email is a property admin. For example, if the user's email is missing from the
                // members list, or the list is null, FirstOrDefault yields null and the result is
                // false.
                return TeamMembers?.FirstOrDefault(tm => tm.Email == _user.Email)?.IsPropertyAdmin ?? false;
            }

            return true;
        }

        private void ReturnToTeams()
        {
            // Navigates client-side without a full reload, and adds a history entry rather than
            // replacing the current one.
            NavigationManager.NavigateTo(PageUrls.Community.InternalTeams, forceLoad: false, replace: false);
        }
    }
}
