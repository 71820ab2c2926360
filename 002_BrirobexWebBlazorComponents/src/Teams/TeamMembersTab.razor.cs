/*
 * Renders a team's members as a searchable, sortable table, with a per-row action menu and a
 * confirmation dialog for removing a member. The parent supplies the members and the search text,
 * and the Filter method decides which rows the table shows. Choosing Delete in a row's menu calls
 * OpenDeleteDialog, which stores that member and shows the dialog. Confirming the dialog calls
 * RemoveMemberFromTeam, which deletes the membership through the team service and raises
 * OnTeamMembersChanged so the parent can reload the list. The two dialog fields are the only state
 * shared between rendering and the handlers, and the delete step depends on OpenDeleteDialog
 * having run first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Teams;
using static MudBlazor.Colors;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Teams
{
    /// <summary>
    /// A component that shows a list of team members.
    /// </summary>
    public class TeamMembersTab : ComponentBase
    {
        #region members
        
        /// <summary>
        /// SVG path markup, passed as the start icon of the two "add to team" buttons; the string
        /// is handed on as it is.
        /// </summary>
        private const string AddIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";
        /// <summary>
        /// SVG path markup, passed as the icon of each row's action menu.
        /// </summary>
        private const string MoreIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";

        /// <summary>
        /// Backing field for SearchText, so that the setter can compare the new value with the old
        /// one before raising SearchTextChanged.
        /// </summary>
        private string _searchText;
        /// <summary>
        /// Bound both ways to the dialog's IsVisible parameter: OpenDeleteDialog sets it to true,
        /// and the dialog's IsVisibleChanged callback writes back whatever the dialog reports.
        /// </summary>
        private bool _isConfirmDeleteDialogVisible;
        /// <summary>
        /// The member picked from a row menu, read by the dialog text and by RemoveMemberFromTeam;
        /// it stays null until the first Delete click.
        /// </summary>
        private TeamMemberDto _memberToBeDeleted;
        #endregion

        #region parameters
        /// <summary>
        /// The team that the team members belong to.
        /// </summary>
        [Parameter] 
        public TeamDto Team { get; set; }

        /// <summary>
        /// Search text to filter.
        /// </summary>
        [Parameter]
        public string SearchText
        {
            // Returns the stored value even when the parent never set the parameter, so it can be
            // null; Filter treats null as "no filter".
            get => _searchText;
            set
            {
                // The equality guard stops the callback from firing when Blazor re-applies the
                // same parameter value on each parent render. Null and "" count as different, so
                // changing null to "" still raises the callback.
                if (value == _searchText) return;
                _searchText = value;
                // The callback is started without being awaited, because a property setter cannot
                // await; it lets a parent using two-way binding see changes made inside this
                // component, such as the Clear search buttons.
                SearchTextChanged.InvokeAsync(_searchText);
            }
        }
        
        /// <summary>
        /// A callback that is triggered whenever the searchtext is changed
        /// </summary>
        [Parameter]
        public EventCallback<string> SearchTextChanged { get; set; }

        /// <summary>
        /// List of members of the team
        /// </summary>
        [Parameter]
        public List<TeamMemberDto> TeamMembers { get; set; } = new();

        /// <summary>
        /// A callback to indicate that the list of team members have changed.
        /// </summary>
        [Parameter]
        public EventCallback OnTeamMembersChanged { get; set; }

        /// <summary>
        /// A callback to indicate that an Add team member button was clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnAddTeamMemberClicked { get; set; }

        /// <summary>
        /// A callback to indicate that the team settings menu button was clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnOpenSettingsClicked { get; set; }

        /// <summary>
        /// The CSS class of the container
        /// </summary>
        [Parameter]
        public string Class { get; set; }
        #endregion

        #region injected properties
        
        /// <summary>
        /// The team membership service.
        /// </summary>
        [Inject] 
        private ITeamService TeamService { get; set; }
        #endregion

        #region rendering

        /// <summary>
        /// Builds the markup by hand with a RenderTreeBuilder. The sequence numbers are fixed per
        /// source position so that Blazor can diff successive renders; gaps between them are
        /// harmless, but reusing a number for different content would confuse the diff.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The dialog is emitted on every render, whether or not it is visible, so its
            // parameters must stay valid even before any member has been chosen.
            builder.OpenComponent<ConfirmActionDialog>(0);
            // Creating the callback with this as its receiver makes Blazor re-render this
            // component after RemoveMemberFromTeam completes.
            builder.AddComponentParameter(1, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveMemberFromTeam));
            builder.AddComponentParameter(2, "Heading", Resource.ConfirmDelete);
            builder.AddComponentParameter(3, "IsVisible", _isConfirmDeleteDialogVisible);
            // Without this write-back, a dialog that closes itself would leave the local flag
            // true, and the next render would pass IsVisible = true again.
            builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isConfirmDeleteDialogVisible = value; }));
            // Body is added as a plain attribute holding a RenderFragment. It is re-evaluated on
            // each render, so the text follows whichever member is stored at that moment.
            builder.AddAttribute(5, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<MudText>(6);
                // The null-conditional guards the first renders, before OpenDeleteDialog has run.
                // The name argument is then null and string.Format puts an empty string in its
                // place.
                body.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(8, string.Format(Resource.ConfirmDeleteTeamMember, _memberToBeDeleted?.FullName))));
                body.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(10, "div");
            // The parent's Class parameter is passed straight through to the wrapping div; a null
            // value omits the attribute.
            builder.AddAttribute(11, "class", Class);
            builder.OpenComponent<StandardTable<TeamMemberDto>>(12);
            // The list is handed to the table as it is. Filtering happens inside the table through
            // FilterFunc, so TeamMembers itself is never shortened.
            builder.AddComponentParameter(13, "Items", TeamMembers);
            // Filter is re-read on every row check, so a change to SearchText changes the visible
            // rows at the next render without rebuilding the list.
            builder.AddComponentParameter(14, "FilterFunc", new Func<TeamMemberDto, bool>(Filter));
            builder.AddComponentParameter(15, "Heading", Resource.TeamHeader);
            // Content passed under FilterEmptyStateContent: a heading, two lines that quote the
            // current search text, a search icon, and two buttons.
            builder.AddComponentParameter(16, "FilterEmptyStateContent", (RenderFragment)(noResults =>
            {
                noResults.OpenComponent<TableEmptyState>(17);
                noResults.AddComponentParameter(18, "Heading", Resource.NoMembersFound);
                noResults.AddAttribute(19, "Message", (RenderFragment)(message =>
                {
                    message.OpenElement(20, "div");
                    message.AddAttribute(21, "class", "mb-1");
                    message.OpenComponent<BrirobexText>(22);
                    message.AddComponentParameter(23, "Size", FontSize.TextMd);
                    message.AddComponentParameter(24, "Weight", FontWeight.Regular);
                    message.AddAttribute(25, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(26, string.Format(Resource.SearchNotMatchResults, SearchText, Resource.Members.ToLower()))));
                    message.CloseComponent();
                    message.OpenComponent<BrirobexText>(28);
                    message.AddComponentParameter(29, "Size", FontSize.TextMd);
                    message.AddComponentParameter(30, "Weight", FontWeight.Regular);
                    message.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(32, string.Format(Resource.TryAgainOrAdd, SearchText.ToTitleCase()))));
                    message.CloseComponent();
                    message.CloseElement();
                }));
                noResults.AddAttribute(33, "Icon", (RenderFragment)(icon =>
                {
                    icon.OpenComponent<IconCircle>(34);
                    icon.AddComponentParameter(35, "Icon", "icon-search-sm");
                    icon.AddComponentParameter(36, "Size", 104);
                    icon.CloseComponent();
                }));
                noResults.AddAttribute(37, "Controls", (RenderFragment)(controls =>
                {
                    controls.OpenComponent<BrirobexButton>(38);
                    controls.AddComponentParameter(39, "Type", ButtonType.Secondary);
                    // Clearing goes through the property rather than the field, so
                    // SearchTextChanged(null) reaches the parent, and Filter then lets every
                    // member through.
                    controls.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SearchText = null; }));
                    controls.AddComponentParameter(41, "Size", ButtonSize.Md);
                    controls.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, Resource.ClearSearch)));
                    controls.CloseComponent();
                    controls.OpenComponent<BrirobexButton>(45);
                    controls.AddComponentParameter(46, "Type", ButtonType.Primary);
                    controls.AddComponentParameter(47, "StartIcon", AddIcon);
                    // Wraps the parent's callback so that the click is forwarded to the parent;
                    // this component does not add members itself.
                    controls.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddTeamMemberClicked));
                    controls.AddComponentParameter(49, "Size", ButtonSize.Md);
                    controls.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, Resource.AddToTeam)));
                    controls.CloseComponent();
                }));
                noResults.CloseComponent();
            }));
            // Content passed under DataEmptyStateContent: the same icon and the same two buttons
            // as the filter empty state, with a different heading and no message.
            builder.AddComponentParameter(52, "DataEmptyStateContent", (RenderFragment)(noRecords =>
            {
                noRecords.OpenComponent<TableEmptyState>(53);
                noRecords.AddComponentParameter(54, "Heading", Resource.YourTeamDoesntHaveAnyMembers);
                noRecords.AddAttribute(55, "Icon", (RenderFragment)(icon =>
                {
                    icon.OpenComponent<IconCircle>(56);
                    icon.AddComponentParameter(57, "Icon", "icon-search-sm");
                    icon.AddComponentParameter(58, "Size", 104);
                    icon.CloseComponent();
                }));
                noRecords.AddAttribute(59, "Controls", (RenderFragment)(controls =>
                {
                    controls.OpenComponent<BrirobexButton>(60);
                    controls.AddComponentParameter(61, "Type", ButtonType.Secondary);
                    // Same clearing path as the filter empty state: the property setter notifies
                    // the parent.
                    controls.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SearchText = null; }));
                    controls.AddComponentParameter(63, "Size", ButtonSize.Md);
                    controls.AddAttribute(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, Resource.ClearSearch)));
                    controls.CloseComponent();
                    controls.OpenComponent<BrirobexButton>(67);
                    controls.AddComponentParameter(68, "Type", ButtonType.Primary);
                    controls.AddComponentParameter(69, "StartIcon", AddIcon);
                    controls.AddComponentParameter(70, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddTeamMemberClicked));
                    controls.AddComponentParameter(71, "Size", ButtonSize.Md);
                    controls.AddAttribute(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, Resource.AddToTeam)));
                    controls.CloseComponent();
                }));
                noRecords.CloseComponent();
            }));
            // Three sortable headers, each sorting rows by a key taken from the DTO, followed by
            // one empty header for the menu column. This keeps four header cells, matching the
            // four cells that each row emits.
            builder.AddComponentParameter(74, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(75);
                header.AddAttribute(76, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<TeamMemberDto>>(77);
                    // The sort key is boxed as object, as the sort label's delegate type requires.
                    cell.AddComponentParameter(78, "SortBy", new Func<TeamMemberDto, object>(m => m.FullName));
                    cell.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, Resource.NameHeader)));
                    cell.CloseComponent();
                }));
                header.CloseComponent();
                header.OpenComponent<MudTh>(82);
                header.AddAttribute(83, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<TeamMemberDto>>(84);
                    cell.AddComponentParameter(85, "SortBy", new Func<TeamMemberDto, object>(m => m.CompanyName));
                    cell.AddAttribute(86, "ChildContent", (RenderFragment)(text => text.AddContent(87, Resource.Company)));
                    cell.CloseComponent();
                }));
                header.CloseComponent();
                header.OpenComponent<MudTh>(89);
                header.AddAttribute(90, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<TeamMemberDto>>(91);
                    // The contact column sorts by email only, even though its cells also show the
                    // phone number.
                    cell.AddComponentParameter(92, "SortBy", new Func<TeamMemberDto, object>(m => m.Email));
                    cell.AddAttribute(93, "ChildContent", (RenderFragment)(text => text.AddContent(94, Resource.TeamContactDetails)));
                    cell.CloseComponent();
                }));
                header.CloseComponent();
                header.OpenComponent<MudTh>(96);
                header.CloseComponent();
            }));
            // The template is called once per visible member. Each closure below captures that
            // row's member, so the menu actions act on the right person.
            builder.AddComponentParameter(97, "RowTemplate", (RenderFragment<TeamMemberDto>)(member => row =>
            {
                row.OpenComponent<MudTd>(98);
                row.AddAttribute(99, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenElement(100, "div");
                    cell.AddAttribute(101, "class", "d-flex flex-row py-1");
                    cell.OpenElement(102, "span");
                    cell.OpenComponent<UserAvatar>(103);
                    cell.AddComponentParameter(104, "Name", member.FullName);
                    // An empty string is passed when the member has no profile image, so the
                    // avatar never receives null.
                    cell.AddComponentParameter(105, "ImageUri", member.ProfileImage?.Uri ?? "");
                    cell.AddComponentParameter(106, "Class", "mr-3");
                    cell.CloseComponent();
                    cell.CloseElement();
                    cell.OpenElement(108, "div");
                    cell.AddAttribute(109, "style", "align-self: center; padding-right: 10px; font-size: 17px;white-space: nowrap");
                    cell.AddAttribute(110, "class", "d-flex flex-row");
                    cell.AddContent(111, member.FullName);
                    cell.CloseElement();
                    // The two badges are checked one after the other, so a member who is both
                    // company admin and team leader shows both chips side by side.
                    if (member.IsCompanyAdmin)
                    {
                        cell.OpenComponent<MudChip<string>>(112);
                        cell.AddComponentParameter(113, "Variant", Variant.Outlined);
                        // pointer-events: none makes the chip display-only, so clicking it does
                        // nothing.
                        cell.AddComponentParameter(114, "Style", "border-color: #ff6736; border-width: 4px; font-weight: 420; pointer-events: none; border-radius: 12px");
                        cell.AddAttribute(115, "ChildContent", (RenderFragment)(text => text.AddContent(116, Resource.CompanyAdmin)));
                        cell.CloseComponent();
                    }
                    if (member.IsTeamLeader)
                    {
                        cell.OpenComponent<MudChip<string>>(117);
                        cell.AddComponentParameter(118, "Variant", Variant.Outlined);
                        cell.AddComponentParameter(119, "Style", "border-color: #ffc107; border-width: 4px; font-weight: 420; pointer-events: none; border-radius: 12px");
                        cell.AddAttribute(120, "ChildContent", (RenderFragment)(text => text.AddContent(121, Resource.TeamLeader)));
                        cell.CloseComponent();
                    }
                    cell.CloseElement();
                }));
                row.CloseComponent();
                row.OpenComponent<MudTd>(123);
                row.AddComponentParameter(124, "Style", "font-size: 18px;");
                row.AddAttribute(125, "ChildContent", (RenderFragment)(cell => cell.AddContent(126, member.CompanyName)));
                row.CloseComponent();
                // Contact details appear only for members whose company membership status is
                // Active. In every other case an empty cell is emitted, so each row keeps its four
                // columns.
                if (member.CompanyMembershipStatus == CompanyMembershipStatus.Active)
                {
                    row.OpenComponent<MudTd>(127);
                    row.AddComponentParameter(128, "style", "white-space: pre-line; font-size: 17px");
                    row.AddAttribute(129, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.AddContent(130, member.Email);
                        // The newline in this markup becomes a line break because the cell uses
                        // white-space: pre-line, which also collapses the following spaces. For
                        // example, an email and a phone number end up on two separate lines.
                        cell.AddMarkupContent(131, "\r\n                    ");
                        cell.AddContent(132, member.PhoneNumber);
                    }));
                    row.CloseComponent();
                }
                else
                {
                    row.OpenComponent<MudTd>(133);
                    row.CloseComponent();
                }
                // Last column: a menu aligned to the end of the row.
                row.OpenComponent<MudTd>(134);
                row.AddComponentParameter(135, "Style", "text-align: end;");
                row.AddAttribute(136, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudMenu>(137);
                    cell.AddComponentParameter(138, "Icon", MoreIcon);
                    cell.AddComponentParameter(139, "Color", Color.Dark);
                    cell.AddComponentParameter(140, "Size", Size.Medium);
                    cell.AddAttribute(141, "ChildContent", (RenderFragment)(menu =>
                    {
                        menu.OpenElement(142, "div");
                        menu.AddAttribute(143, "class", "d-flex flex-column");
                        menu.OpenComponent<MudButton>(144);
                        // The first menu item raises the parent's OnOpenSettingsClicked callback.
                        // Only its label depends on the member.
                        menu.AddComponentParameter(145, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpenSettingsClicked));
                        menu.AddComponentParameter(146, "Class", "justify-start px-4 py-2");
                        menu.AddComponentParameter(147, "Size", Size.Large);
                        menu.AddComponentParameter(148, "Style", "border-radius: 0");
                        menu.AddAttribute(149, "ChildContent", (RenderFragment)(text =>
                        {
                            // The early return means exactly one label is written: "unassign" for
                            // a current leader and "assign" for anyone else.
                            if (member.IsTeamLeader)
                            {
                                text.AddContent(150, Resource.UnassignTeamLeader);
                                return;
                            }
                            text.AddContent(151, Resource.AssignTeamLeader);
                        }));
                        menu.CloseComponent();
                        menu.OpenComponent<MudButton>(153);
                        menu.AddComponentParameter(154, "Class", "red-text justify-start px-4 py-2");
                        // The lambda captures this row's member, so the dialog is opened for the
                        // row the user clicked.
                        menu.AddComponentParameter(155, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { OpenDeleteDialog(member); }));
                        menu.AddComponentParameter(156, "Style", "border-radius: 0");
                        menu.AddComponentParameter(157, "Size", Size.Large);
                        menu.AddAttribute(158, "ChildContent", (RenderFragment)(text => text.AddContent(159, Resource.Delete)));
                        menu.CloseComponent();
                        menu.CloseElement();
                    }));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion

        #region methods

        /// <summary>
        /// A member passes when the search text is null, empty, or whitespace only, or when any of
        /// the four fields matches it. For example, a search text of "  " shows every member, while
        /// "smith" shows a member whose name, email, phone number, or company name matches.
        /// </summary>
        private bool Filter(TeamMemberDto member)
        {
            return string.IsNullOrWhiteSpace(SearchText)
                   || member.FullName.MatchesFilter(SearchText)
                   || member.Email.MatchesFilter(SearchText)
                   || member.PhoneNumber.MatchesFilter(SearchText)
                   || member.CompanyName.MatchesFilter(SearchText);
        }

        /// <summary>
        /// Stores the member and shows the dialog. Because the call comes through an EventCallback
        /// created with this as its receiver, the re-render that follows passes IsVisible = true
        /// and the member's name to the dialog.
        /// </summary>
        private void OpenDeleteDialog(TeamMemberDto memberToBeDeleted)
        {
            // Both fields are set together, so the dialog never becomes visible through this path
            // without a member to delete.
            _isConfirmDeleteDialogVisible = true;
            _memberToBeDeleted = memberToBeDeleted;
        }

        /// <summary>
        /// Requires an earlier OpenDeleteDialog call, because it reads _memberToBeDeleted without a
        /// null check. The service receives the team's Id and the membership Id, not a user Id.
        /// </summary>
        private async Task RemoveMemberFromTeam()
        {
            await TeamService!.DeleteTeamMember(Team.Id, _memberToBeDeleted.TeamMembershipId);
            // This runs only after the deletion has been awaited, so a parent that reloads in
            // response already sees the removal. The local list is not edited here, so the table
            // updates only when the parent passes new TeamMembers.
            await OnTeamMembersChanged.InvokeAsync();
        }

        #endregion
    }
}
