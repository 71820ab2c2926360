/*
 * Shows the teams of one company that the signed-in user can manage as a searchable grid of cards,
 * and lets company admins add teams through a dialog. OnInitializedAsync loads the teams and the
 * user's role in the company, and redirects home if the user may not see the page; until it
 * finishes, the grid shows skeleton placeholders. BuildRenderTree picks one of three states from
 * _loading and _teams, filtering and sorting by the Filter text on every render. CreateTeam
 * validates the dialog form through the captured MudForm reference, sends _teamCreateDto, and on
 * success reloads _teams and resets the dialog. Deleting a team from its card reloads the list the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Teams;
using Portable.Dtos;
using Portable.Dtos.Extensions;
using Portable.Dtos.Images;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Network
{
    public class TeamsList : ComponentBase
    {
        /// <summary>
        /// SVG markup passed to EmptyState as its Icon when there are no teams.
        /// </summary>
        private const string TeamsIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M12,12.75c1.63,0,3.07,0.39,4.24,0.9c1.08,0.48,1.76,1.56,1.76,2.73L18,18H6l0-1.61c0-1.18,0.68-2.26,1.76-2.73 C8.93,13.14,10.37,12.75,12,12.75z M4,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C2,12.1,2.9,13,4,13z M5.13,14.1 C4.76,14.04,4.39,14,4,14c-0.99,0-1.93,0.21-2.78,0.58C0.48,14.9,0,15.620,0,16.43V18l4.5,0v-1.61C4.5,15.56,4.73,14.78,5.13,14.1z M20,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C18,12.1,18.9,13,20,13z M24,16.43c0-0.81-0.48-1.53-1.22-1.85 C21.93,14.21,20.99,14,20,14c-0.39,0-0.76,0.04-1.13,0.1c0.4,0.68,0.63,1.46,0.63,2.29V18l4.5,0V16.43z M12,6c1.66,0,3,1.34,3,3 c0,1.66-1.34,3-3,3s-3-1.34-3-3C9,7.34,10.34,6,12,6z\"/></g>";
        /// <summary>
        /// Added as a value-less attribute to both wrapper divs, so style rules that select on this
        /// attribute name match them.
        /// </summary>
        private const string ScopeAttribute = "b-4od558cn17";

        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IUserService UserService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private ITeamService TeamService { get; set; }

        [Parameter]
        public long CompanyId { get; set; }

        /// <summary>
        /// The first value comes from the query string parameter of the same name. Typing in the
        /// search bar only sets this property and re-renders; the URL is not rewritten.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery]
        public string Filter { get; set; }
        
        /// <summary>
        /// Starts as an empty list rather than null, so the Any() checks in BuildRenderTree work
        /// before loading finishes.
        /// </summary>
        private IEnumerable<TeamDto> _teams = new List<TeamDto>();
        /// <summary>
        /// One instance is reused for every create attempt. Its Name is bound to the text field,
        /// and its Image is rewritten on each submit.
        /// </summary>
        private readonly TeamCreateDto _teamCreateDto = new();
        /// <summary>
        /// Image picked in the dialog. It is converted to bytes only when the form is submitted.
        /// </summary>
        private ImageDto _image;
        private bool _isCompanyAdmin = false;
        /// <summary>
        /// True while a create request is running. It drives the dialog's Loading state and
        /// disables Submit so the request cannot be sent twice.
        /// </summary>
        private bool _saving = false;
        private bool _loading = false;

        /// <summary>
        /// Set by the reference capture once the dialog form renders. The Submit button that calls
        /// CreateTeam sits inside that form, so the reference exists whenever CreateTeam can be
        /// called.
        /// </summary>
        private MudForm _createFormRef;
        /// <summary>
        /// Two-way bound to the form's IsValid, so it holds the latest validation result.
        /// </summary>
        private bool _createFormValid;
        private bool _createDialogVisible;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EmptyBaseDialog>(0);
            builder.AddComponentParameter(1, "Loading", _saving);
            builder.AddComponentParameter(2, "IsVisible", _createDialogVisible);
            // Lets the dialog close itself. Reopening goes through the header button or the empty
            // state.
            builder.AddComponentParameter(3, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, value => _createDialogVisible = value));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenComponent<MudForm>(5);
                dialogContent.AddComponentParameter(6, "Class", "pa-8 d-flex gap-2 flex-column");
                dialogContent.AddComponentParameter(7, "IsValid", _createFormValid);
                dialogContent.AddComponentParameter(8, "IsValidChanged",
                    EventCallback.Factory.Create<bool>(this, value => _createFormValid = value));
                dialogContent.AddAttribute(9, "ChildContent", (RenderFragment)(formContent =>
                {
                    formContent.OpenComponent<MudText>(10);
                    formContent.AddComponentParameter(11, "Typo", Typo.h6);
                    formContent.AddAttribute(12, "ChildContent",
                        (RenderFragment)(text => text.AddContent(13, Resource.AddTeam)));
                    formContent.CloseComponent();
                    formContent.AddMarkupContent(14, "\r\n        ");

                    formContent.OpenComponent<MudTextField<string>>(15);
                    formContent.AddComponentParameter(16, "Variant", Variant.Outlined);
                    formContent.AddComponentParameter(17, "Label", Resource.TeamName);
                    formContent.AddComponentParameter(18, "Required", true);
                    formContent.AddComponentParameter(19, "RequiredError", Resource.Required);
                    formContent.AddComponentParameter(20, "Immediate", true);
                    formContent.AddComponentParameter(21, "MaxLength", 100);
                    // Bound directly to the reused DTO, so typed text survives closing and
                    // reopening the dialog until ResetCreateTeamDialog clears it.
                    formContent.AddComponentParameter(22, "Value", _teamCreateDto.Name);
                    formContent.AddComponentParameter(23, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => _teamCreateDto.Name = value));
                    formContent.CloseComponent();
                    formContent.AddMarkupContent(24, "\r\n        ");

                    formContent.OpenComponent<SingleImageInput>(25);
                    formContent.AddComponentParameter(26, "Image", _image);
                    formContent.AddComponentParameter(27, "ImageChanged",
                        EventCallback.Factory.Create<ImageDto>(this, value => _image = value));
                    formContent.CloseComponent();
                    formContent.AddMarkupContent(28, "\r\n        ");

                    formContent.OpenComponent<BrirobexButton>(29);
                    formContent.AddComponentParameter(30, "OnClick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CreateTeam)));
                    // Example: with a valid name and no request running, this is false. While
                    // saving, or with an empty required name, it is true.
                    formContent.AddComponentParameter(31, "Disabled", _saving || !_createFormValid);
                    formContent.AddComponentParameter(32, "FullWidth", true);
                    formContent.AddAttribute(33, "ChildContent",
                        (RenderFragment)(text => text.AddContent(34, Resource.Submit)));
                    formContent.CloseComponent();
                }));
                // Captured after the form renders so CreateTeam can call Validate on it.
                dialogContent.AddComponentReferenceCapture(35, value => _createFormRef = (MudForm)value);
                dialogContent.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(36, "\r\n\r\n");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "d-flex flex-column");
            builder.AddAttribute(39, ScopeAttribute);

            builder.OpenComponent<PageHeader>(40);
            builder.AddComponentParameter(41, "ShowSearchbar", true);
            builder.AddComponentParameter(42, "ShowDivider", false);
            builder.AddComponentParameter(43, "SearchText", Filter);
            builder.AddComponentParameter(44, "SearchTextChanged",
                EventCallback.Factory.Create<string>(this, value => Filter = value));
            builder.AddAttribute(45, "HeaderActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<BrirobexButton>(46);
                actions.AddComponentParameter(47, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => _createDialogVisible = true));
                // Non-admins see this button but cannot open the dialog from the header.
                actions.AddComponentParameter(48, "Disabled", !_isCompanyAdmin);
                actions.AddAttribute(49, "ChildContent",
                    (RenderFragment)(text => text.AddContent(50, Resource.AddTeam)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(51, "\r\n\r\n    ");

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "pt-4");
            builder.AddAttribute(54, ScopeAttribute);

            // There are three states: skeletons while loading, the grid when at least one team
            // exists, and otherwise the empty state. Filtering happens inside the grid, so a
            // filter that matches nothing shows an empty grid rather than the empty state.
            if (_loading)
            {
                builder.OpenComponent<MudGrid>(55);
                builder.AddComponentParameter(56, "Spacing", 3);
                builder.AddAttribute(57, "ChildContent", (RenderFragment)(grid =>
                {
                    // Always three placeholder cards, whatever the number of teams that will load.
                    for (var i = 0; i < 3; i++)
                    {
                        grid.OpenComponent<MudItem>(58);
                        grid.AddComponentParameter(59, "xs", 12);
                        grid.AddComponentParameter(60, "sm", 6);
                        grid.AddComponentParameter(61, "md", 4);
                        grid.AddComponentParameter(62, "lg", 3);
                        grid.AddComponentParameter(63, "xxl", 2);
                        grid.AddAttribute(64, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudSkeleton>(65);
                            item.AddComponentParameter(66, "Height", "260px");
                            item.AddComponentParameter(67, "SkeletonType", SkeletonType.Rectangle);
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            else if (_teams.Any())
            {
                // The setting section appears only for admins with at least one Standard or
                // Premium team. Example: an admin whose teams are all on other levels does not see
                // it.
                if (_isCompanyAdmin && _teams.Any(t => t.SubscriptionLevel is TeamSubscriptionLevel.Standard or TeamSubscriptionLevel.Premium))
                {
                    builder.OpenComponent<AutoCheckoutWithEtdSettingSection>(68);
                    builder.AddComponentParameter(69, "CompanyId", CompanyId);
                    builder.AddComponentParameter(70, "Class", "mb-4");
                    builder.CloseComponent();
                }

                builder.OpenComponent<MudGrid>(71);
                builder.AddComponentParameter(72, "Spacing", 3);
                builder.AddAttribute(73, "ChildContent", (RenderFragment)(grid =>
                {
                    // Recomputed on every render. A null or whitespace Filter keeps all teams;
                    // otherwise each Name is tested with MatchesFilter, and the result is sorted
                    // by name. Example: teams C, A, B with an empty filter render as A, B, C.
                    var filteredTeams = _teams?
                        .Where(t => string.IsNullOrWhiteSpace(Filter) || t.Name.MatchesFilter(Filter))
                        .OrderBy(t => t?.Name)
                        .ToList() ?? new List<TeamDto>();

                    foreach (var team in filteredTeams)
                    {
                        grid.OpenComponent<MudItem>(74);
                        grid.AddComponentParameter(75, "xs", 12);
                        grid.AddComponentParameter(76, "sm", 6);
                        grid.AddComponentParameter(77, "md", 4);
                        grid.AddComponentParameter(78, "lg", 3);
                        grid.AddComponentParameter(79, "xxl", 2);
                        grid.AddAttribute(80, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<TeamCard>(81);
                            item.AddComponentParameter(82, "Team", team);
                            item.AddComponentParameter(83, "TeamDeleted",
                                EventCallback.Factory.Create(this, new Func<Task>(UpdateTeamList)));
                            item.AddComponentParameter(84, "Href", PageUrls.Community.Team(CompanyId, team.Id));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            else
            {
                // Reached when loading has finished with no teams. At load time, non-admins with
                // no teams are redirected in OnInitializedAsync, so only admins reach this state
                // then.
                builder.OpenComponent<EmptyState>(85);
                builder.AddComponentParameter(86, "Icon", TeamsIcon);
                builder.AddComponentParameter(87, "Heading", Resource.YourCompanyHasNoTeams);
                builder.AddComponentParameter(88, "AddActionText", Resource.AddTeam);
                builder.AddComponentParameter(89, "OnAddClicked",
                    EventCallback.Factory.Create(this, new Action(() => _createDialogVisible = true)));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
        
        protected override async Task OnInitializedAsync()
        {
            // Set before the first await, so the render that happens while the requests are
            // pending shows the skeletons.
            _loading = true;
            
            var teams = await TeamService.GetManageableTeams(CompanyId);
            var user = await UserService.GetLoggedInUserAsync();
            
            var company = user.InfoForUserInCompany(CompanyId);
            // Parsed as company is null || (!IsAdmin && no teams). Example: an admin with zero
            // teams stays and gets the empty state, and a non-admin with two teams stays. A
            // non-admin with none, or a user with no info for this company, is sent home.
            if (company is null || !company.IsAdmin && !teams.Teams.Any())
            {
                // _loading stays true on this path, so skeletons show until the navigation
                // replaces the page.
                NavigationManager.NavigateToHome();
                return;
            }
            
            _isCompanyAdmin = company.IsAdmin;
            _teams = teams.Teams;

            _loading = false;
        }

        private async Task UpdateTeamList()
        {
            var teamsResult = await TeamService.GetManageableTeams(CompanyId);
            // Only replaces the list. _loading is not touched, so the grid stays visible during
            // the reload.
            _teams = teamsResult.Teams;
        }

        private async Task CreateTeam()
        {
            // Runs the field validators. The check below reads the flag that the form's
            // IsValidChanged callback keeps in step.
            await _createFormRef.Validate();
            if (!_createFormValid) 
                return;

            _saving = true;

            // Null is assigned explicitly because the DTO is reused. Without it, an image from an
            // earlier failed attempt would be sent with a team submitted without one.
            if (_image != null)
                _teamCreateDto.Image = await _image.Uri.ToByteArray();
            else
                _teamCreateDto.Image = null;
            var createResult = await TeamService.CreateTeam(CompanyId, _teamCreateDto);
            // On any error the dialog stays open with its input so the user can correct it, for
            // example rename after a duplicate name. Success falls through to reload and reset.
            if (createResult.ErrorCodes.Any())
            {
                // Only the first error code is shown, as its localized description.
                Snackbar.Add(
                    createResult.ErrorCodes.First().GetLocalizedDescription(), Severity.Error);
                _saving = false;
                return;
            }

            // The list is fetched again rather than changed locally, so the grid shows the
            // server's list after the create.
            var teams = await TeamService.GetManageableTeams(CompanyId);
            _teams = teams.Teams;
            // The reset runs after the reload, so _saving stays true, and Submit stays disabled,
            // for the whole create-and-reload sequence.
            ResetCreateTeamDialog();
        }

        /// <summary>
        /// Prepares the dialog for its next use: it drops the image and name, closes the dialog and
        /// ends the saving state.
        /// </summary>
        private void ResetCreateTeamDialog()
        {
            _image = null;
            // The name is left empty for the next opening, where the required-field rule applies
            // to it again.
            _teamCreateDto.Name = null!;
            _createDialogVisible = false;
            _saving = false;
        }
    }
}
