/*
 * Renders a company's member list as a searchable, sortable, paged table, with an invite dialog
 * and an edit dialog, all built by hand through a RenderTreeBuilder rather than markup. Members
 * are loaded once on initialization through MembershipService, sorted by full name, and reloaded
 * after an invite is sent or a join request is approved or denied. The dialogs and the table share
 * component state: _members feeds both the table and the invite dialog, _searchText drives Filter,
 * and _editTargetMember is set by a row click before the edit dialog opens. RemoveMemberFromTable
 * depends on that order, because it removes whichever member was last clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Network
{
    /// <summary>
    /// Builds its UI entirely in BuildRenderTree, so every child component, attribute and callback
    /// below is wired by sequence number rather than by Razor markup.
    /// </summary>
    public class Staff : ComponentBase
    {
        /// <summary>
        /// Identifies the company for every MembershipService call and is forwarded to both
        /// dialogs; it is read at call time, so a new value applies to the next load or action.
        /// </summary>
        [Parameter]
        public long CompanyId { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IMembershipService MembershipService { get; set; }

        [Inject]
        private IUserService UserService { get; set; }

        /// <summary>
        /// Passed to the table as its page size, so at most 15 member rows show per page.
        /// </summary>
        private const int PageSize = 15;
        /// <summary>
        /// SVG markup handed to BrirobexButton as a StartIcon value, in the same parameter that
        /// elsewhere takes icon class names such as "icon-plus".
        /// </summary>
        private const string AddIconPath = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";
        private const string ApproveIconPath = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.2L4.8 12l-1.4 1.4L9 19 21 7l-1.4-1.4L9 16.2z\"/>";
        private const string DenyIconPath = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8 0-1.85.63-3.55 1.69-4.9L16.9 18.31C15.55 19.37 13.85 20 12 20zm6.31-3.1L7.1 5.69C8.45 4.63 10.15 4 12 4c4.42 0 8 3.58 8 8 0 1.85-.63 3.55-1.69 4.9z\"/>";
        /// <summary>
        /// Two-way bound to InviteMemberDialog.IsVisible: set true by OpenInviteDialog, and written
        /// back by the dialog through IsVisibleChanged when it closes.
        /// </summary>
        private bool _inviteMemberDialogVisible;
        private bool _editMemberDialogVisible;
        /// <summary>
        /// The member shown in the edit dialog and the one RemoveMemberFromTable deletes;
        /// RowClickEvent sets it on every row click, including clicks that do not open the dialog.
        /// </summary>
        private CompanyMemberModel _editTargetMember;
        /// <summary>
        /// Replaced wholesale by GetMembers on each reload rather than mutated, except for the
        /// single Remove in RemoveMemberFromTable.
        /// </summary>
        private List<CompanyMemberModel> _members = new();
        /// <summary>
        /// Starts true so the table shows its loading state until the first GetMembers call
        /// finishes.
        /// </summary>
        private bool _loading = true;
        private string _searchText;

        /// <summary>
        /// Sequence numbers here are fixed literals so Blazor's diffing can match frames between
        /// renders; each RenderFragment lambda gets its own builder, which is why numbering
        /// restarts at 0 inside them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The invite dialog receives the current member list and calls InviteSent after a
            // successful invite, which reloads the table.
            builder.OpenComponent<InviteMemberDialog>(0);
            builder.AddComponentParameter(1, "CompanyId", CompanyId);
            builder.AddComponentParameter(2, "Members", _members);
            builder.AddComponentParameter(3, "InviteSent", EventCallback.Factory.Create(this, InviteSent));
            builder.AddComponentParameter(4, "IsVisible", _inviteMemberDialogVisible);
            builder.AddComponentParameter(5, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _inviteMemberDialogVisible = value));
            builder.CloseComponent();

            // Edit dialog for the clicked member; an update only re-renders, because the dialog is
            // handed the same model object the table row shows, while a delete removes that object
            // from _members.
            builder.OpenComponent<EditMemberDialog>(6);
            builder.AddComponentParameter(7, "Member", _editTargetMember);
            builder.AddComponentParameter(8, "CompanyId", CompanyId);
            // StateHasChanged is enough here because any edits land on the shared
            // CompanyMemberModel instance, so no reload from the service happens.
            builder.AddComponentParameter(9, "MemberUpdated", EventCallback.Factory.Create(this, StateHasChanged));
            builder.AddComponentParameter(10, "MemberDeleted", EventCallback.Factory.Create(this, RemoveMemberFromTable));
            builder.AddComponentParameter(11, "IsVisible", _editMemberDialogVisible);
            builder.AddComponentParameter(12, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _editMemberDialogVisible = value));
            builder.CloseComponent();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "d-flex flex-column flex-grow-1 gap-4");
            builder.AddAttribute(15, "style", "overflow-y: auto");

            builder.OpenComponent<PageHeader>(16);
            builder.AddComponentParameter(17, "ShowDivider", false);
            builder.AddComponentParameter(18, "ShowSearchbar", true);
            builder.AddComponentParameter(19, "PageTitle", Resource.NavUsers);
            builder.AddComponentParameter(20, "SearchText", _searchText);
            // An EventCallback created with this component as receiver re-renders the component
            // after the handler runs, so assigning _searchText is enough to re-filter the table.
            builder.AddComponentParameter(21, "SearchTextChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
            builder.AddAttribute(22, "HeaderActions", new RenderFragment(RenderHeaderActions));
            builder.CloseComponent();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "table-container");

            // Table of members; FilterFunc is re-evaluated per row on render, and the two
            // empty-state fragments cover the different cases of no rows matching the search and
            // no members at all.
            builder.OpenComponent<StandardTable<CompanyMemberModel>>(25);
            builder.AddComponentParameter(26, "Items", _members);
            builder.AddComponentParameter(27, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<CompanyMemberModel>>(this, RowClickEvent));
            builder.AddComponentParameter(28, "FilterFunc", new Func<CompanyMemberModel, bool>(Filter));
            builder.AddComponentParameter(29, "PageSize", PageSize);
            builder.AddComponentParameter(30, "Loading", _loading);
            builder.AddAttribute(31, "FilterEmptyStateContent", new RenderFragment(RenderFilterEmptyState));
            builder.AddAttribute(32, "DataEmptyStateContent", new RenderFragment(RenderDataEmptyState));
            builder.AddAttribute(33, "HeaderContent", new RenderFragment(RenderTableHeader));
            // Wraps RenderRow as a RenderFragment<CompanyMemberModel> so the table can render one
            // row per item.
            builder.AddAttribute(34, "RowTemplate", new RenderFragment<CompanyMemberModel>(member => rowBuilder => RenderRow(rowBuilder, member)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Turns a plain string into a RenderFragment so it can be passed as a component's
        /// ChildContent.
        /// </summary>
        private static RenderFragment TextContent(string text)
        {
            return builder => builder.AddContent(0, text);
        }

        /// <summary>
        /// Invite button shown in the page header beside the search bar; clicking it only flips the
        /// invite dialog's visibility flag.
        /// </summary>
        private void RenderHeaderActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexButton>(0);
            builder.AddComponentParameter(1, "StartIcon", "icon-plus");
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInviteDialog));
            builder.AddAttribute(3, "ChildContent", TextContent(Resource.Invite));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shown when members exist but none pass Filter, and it offers two actions: clearing the
        /// search or inviting someone.
        /// </summary>
        private void RenderFilterEmptyState(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableEmptyState>(0);
            builder.AddComponentParameter(1, "Heading", Resource.NoResultsFound);
            builder.AddAttribute(2, "Message", new RenderFragment(messageBuilder =>
            {
                messageBuilder.OpenElement(0, "div");
                messageBuilder.AddAttribute(1, "class", "mb-1");
                messageBuilder.OpenComponent<BrirobexText>(2);
                messageBuilder.AddComponentParameter(3, "Size", FontSize.TextMd);
                messageBuilder.AddComponentParameter(4, "Weight", FontWeight.Medium);
                // The format string gets the current search text and the lowercased users label as
                // its two arguments.
                messageBuilder.AddAttribute(5, "ChildContent", TextContent(string.Format(Resource.SearchNotMatchResults, _searchText, Resource.NavUsers.ToLower())));
                messageBuilder.CloseComponent();
                messageBuilder.CloseElement();
            }));
            builder.AddAttribute(3, "Icon", new RenderFragment(iconBuilder =>
            {
                iconBuilder.OpenComponent<IconCircle>(0);
                iconBuilder.AddComponentParameter(1, "Icon", "icon-search-sm");
                iconBuilder.AddComponentParameter(2, "Size", 104);
                iconBuilder.CloseComponent();
            }));
            builder.AddAttribute(4, "Controls", new RenderFragment(controlsBuilder =>
            {
                controlsBuilder.OpenComponent<BrirobexButton>(0);
                controlsBuilder.AddComponentParameter(1, "Type", ButtonType.Secondary);
                // Setting the search to null makes Filter accept every row, and the receiver-bound
                // callback re-renders the table.
                controlsBuilder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _searchText = null));
                controlsBuilder.AddAttribute(3, "ChildContent", TextContent(Resource.ClearSearch));
                controlsBuilder.CloseComponent();

                controlsBuilder.OpenComponent<BrirobexButton>(4);
                controlsBuilder.AddComponentParameter(5, "StartIcon", AddIconPath);
                controlsBuilder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInviteDialog));
                controlsBuilder.AddAttribute(7, "ChildContent", TextContent(Resource.Invite));
                controlsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shown when the loaded member list itself is empty, with a single invite action.
        /// </summary>
        private void RenderDataEmptyState(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableEmptyState>(0);
            builder.AddComponentParameter(1, "Heading", string.Format(Resource.YourCompanyDoesntHaveAny, Resource.NavUsers.ToTitleCase()));
            builder.AddAttribute(2, "Icon", new RenderFragment(iconBuilder =>
            {
                iconBuilder.OpenComponent<IconCircle>(0);
                iconBuilder.AddComponentParameter(1, "Icon", "icon-file-04");
                iconBuilder.AddComponentParameter(2, "Size", 104);
                iconBuilder.CloseComponent();
            }));
            builder.AddAttribute(3, "Controls", new RenderFragment(controlsBuilder =>
            {
                controlsBuilder.OpenComponent<BrirobexButton>(0);
                controlsBuilder.AddComponentParameter(1, "StartIcon", "icon-plus");
                controlsBuilder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInviteDialog));
                controlsBuilder.AddComponentParameter(3, "Size", ButtonSize.Md);
                controlsBuilder.AddAttribute(4, "ChildContent", TextContent(Resource.Invite));
                controlsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Four header cells matching the four cells in RenderRow: name (sortable, ascending by
        /// default), teams (not sortable), status (sortable), and an empty header over the action
        /// column.
        /// </summary>
        private void RenderTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(cellBuilder =>
            {
                cellBuilder.OpenComponent<MudTableSortLabel<CompanyMemberModel>>(0);
                cellBuilder.AddComponentParameter(1, "Style", "min-width: 110px");
                // Sorting key for the name column; it is also the key GetMembers pre-sorts by, so
                // the initial order matches either way.
                cellBuilder.AddComponentParameter(2, "SortBy", new Func<CompanyMemberModel, object>(c => c.FullName));
                cellBuilder.AddComponentParameter(3, "InitialDirection", SortDirection.Ascending);
                cellBuilder.AddAttribute(4, "ChildContent", TextContent(Resource.NameHeader));
                cellBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(2);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(cellBuilder =>
            {
                cellBuilder.OpenComponent<MudText>(0);
                cellBuilder.AddComponentParameter(1, "Typo", Typo.inherit);
                cellBuilder.AddAttribute(2, "ChildContent", TextContent(Resource.NavTeams));
                cellBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(4);
            builder.AddAttribute(5, "ChildContent", new RenderFragment(cellBuilder =>
            {
                cellBuilder.OpenComponent<MudTableSortLabel<CompanyMemberModel>>(0);
                cellBuilder.AddComponentParameter(1, "Style", "min-width: 110px");
                cellBuilder.AddComponentParameter(2, "SortBy", new Func<CompanyMemberModel, object>(c => c.MembershipStatus));
                cellBuilder.AddAttribute(3, "ChildContent", TextContent(Resource.Status));
                cellBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Empty header so the column count lines up with the action cell each row renders.
            builder.OpenComponent<MudTh>(6);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds one table row from a member, in the same column order as RenderTableHeader.
        /// </summary>
        private void RenderRow(RenderTreeBuilder builder, CompanyMemberModel member)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(cellBuilder => RenderMemberCell(cellBuilder, member)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(2);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(cellBuilder =>
            {
                cellBuilder.OpenComponent<MudText>(0);
                // Joins team names with ", ", for example ["Sales", "Support"] gives "Sales,
                // Support"; a member with no teams gets an empty string.
                cellBuilder.AddAttribute(1, "ChildContent", TextContent(string.Join(", ", member.TeamNames.Select(t => t))));
                cellBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(4);
            builder.AddAttribute(5, "ChildContent", new RenderFragment(cellBuilder =>
            {
                // The last-modified timestamp is passed as the declined date for every status;
                // MembershipStatusChip gets both and decides what to show.
                DateTime? declinedDate = member.MembershipLastModifiedUtc;
                cellBuilder.OpenComponent<MembershipStatusChip>(0);
                cellBuilder.AddComponentParameter(1, "Status", member.MembershipStatus);
                cellBuilder.AddComponentParameter(2, "DeclinedDate", declinedDate);
                cellBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(6);
            builder.AddComponentParameter(7, "Style", "text-align: center");
            builder.AddAttribute(8, "ChildContent", new RenderFragment(cellBuilder => RenderActionCell(cellBuilder, member)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out avatar, then a stack of name, email and job title, then optional role chips,
        /// side by side in one flex row.
        /// </summary>
        private void RenderMemberCell(RenderTreeBuilder builder, CompanyMemberModel member)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-row py-1");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex flex-column");
            builder.AddAttribute(4, "style", "justify-content: center");
            builder.OpenComponent<UserAvatar>(5);
            builder.AddComponentParameter(6, "Name", member.FullName);
            // The null-conditional keeps a member without a profile image from throwing and passes
            // an empty URI in its place.
            builder.AddComponentParameter(7, "ImageUri", member.ProfileImage?.Uri ?? "");
            builder.AddComponentParameter(8, "Class", "mr-3");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex flex-column");
            builder.AddAttribute(11, "style", "align-items: stretch; justify-content: center");
            builder.OpenComponent<MudTr>(12);
            builder.AddComponentParameter(13, "style", "background: transparent");
            builder.AddAttribute(14, "ChildContent", TextContent(member.FullName));
            builder.CloseComponent();
            builder.OpenComponent<MudTr>(15);
            builder.AddComponentParameter(16, "style", "background: transparent");
            builder.AddAttribute(17, "ChildContent", TextContent(member.Email));
            builder.CloseComponent();
            builder.OpenComponent<MudTr>(18);
            builder.AddComponentParameter(19, "style", "background: transparent");
            builder.AddAttribute(20, "ChildContent", TextContent(member.JobTitle));
            builder.CloseComponent();
            builder.CloseElement();

            // The admin and team-leader chips are independent checks, so a member who is both
            // shows two chips.
            if (member.HasAdminRights)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "d-flex flex-column");
                builder.AddAttribute(23, "style", "justify-content: center");
                builder.OpenComponent<MudChip<string>>(24);
                builder.AddComponentParameter(25, "Variant", Variant.Outlined);
                builder.AddComponentParameter(26, "Text", Resource.CompanyAdmin);
                builder.AddComponentParameter(27, "Class", "special-role-chip ml-3");
                builder.CloseComponent();
                builder.CloseElement();
            }

            if (member.IsTeamLeader)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "d-flex flex-column");
                builder.AddAttribute(30, "style", "justify-content: center");
                builder.OpenComponent<MudChip<string>>(31);
                builder.AddComponentParameter(32, "Variant", Variant.Outlined);
                builder.AddComponentParameter(33, "Text", Resource.TeamLeader);
                builder.AddComponentParameter(34, "Class", "special-role-chip ml-3");
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Picks the row's action controls by status; any status other than the three listed leaves
        /// the action cell empty.
        /// </summary>
        private void RenderActionCell(RenderTreeBuilder builder, CompanyMemberModel member)
        {
            switch (member.MembershipStatus)
            {
                case CompanyMembershipDisplayStatus.Invited:
                case CompanyMembershipDisplayStatus.Declined:
                    builder.OpenComponent<BrirobexButton>(0);
                    builder.AddComponentParameter(1, "Type", ButtonType.Secondary);
                    builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResendInvite(member)));
                    // Binding Disabled to HasResentInvite is what stops repeat resends, since
                    // ResendInvite sets it true before the service call and never clears it.
                    builder.AddComponentParameter(3, "Disabled", member.HasResentInvite);
                    builder.AddComponentParameter(4, "Style", "white-space: nowrap;");
                    builder.AddAttribute(5, "ChildContent", TextContent(member.ResendInviteButtonText));
                    builder.CloseComponent();
                    break;
                // A pending join request gets stacked approve and deny buttons, each of which
                // calls the service and then reloads the whole list.
                case CompanyMembershipDisplayStatus.Inviting:
                    builder.OpenElement(6, "div");
                    builder.AddAttribute(7, "class", "d-flex flex-column gap-3 align-center");

                    builder.OpenComponent<BrirobexButton>(8);
                    builder.AddComponentParameter(9, "Type", ButtonType.Secondary);
                    builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApproveRequest(member)));
                    builder.AddComponentParameter(11, "StartIcon", ApproveIconPath);
                    builder.AddComponentParameter(12, "Style", "width: 120px;");
                    builder.AddComponentParameter(13, "FullWidth", true);
                    builder.AddAttribute(14, "ChildContent", TextContent(Resource.Approve));
                    builder.CloseComponent();

                    builder.OpenComponent<BrirobexButton>(15);
                    builder.AddComponentParameter(16, "Type", ButtonType.SecondaryDestructive);
                    builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DenyRequest(member)));
                    builder.AddComponentParameter(18, "StartIcon", DenyIconPath);
                    builder.AddComponentParameter(19, "FullWidth", true);
                    builder.AddComponentParameter(20, "Style", "width: 120px;");
                    builder.AddAttribute(21, "ChildContent", TextContent(Resource.Deny));
                    builder.CloseComponent();

                    builder.CloseElement();
                    break;
            }
        }

        /// <summary>
        /// The first load happens here; until it completes, _loading keeps the table in its loading
        /// state.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetMembers();
        }

        /// <summary>
        /// Only sets the flag; the re-render from the receiver-bound click callback is what shows
        /// the dialog.
        /// </summary>
        private void OpenInviteDialog()
        {
            _inviteMemberDialogVisible = true;
        }

        /// <summary>
        /// Updates the row's button in two steps around the service call: first a sending text and
        /// disabled state, then the resent text, still disabled.
        /// </summary>
        private async Task ResendInvite(CompanyMemberModel companyMemberModel)
        {
            // Applied before the await so the button shows progress and is disabled while the
            // request is in flight.
            UpdateResendInviteButton(companyMemberModel, Resource.SendingButtonText, true);
            var resentInviteResult = await MembershipService.ResendInviteForMembership(CompanyId, companyMemberModel.MembershipId);
            // The resend result reports whether the SMS quota allowed it; when it did not, a
            // warning snackbar is shown, and the button still switches to the resent text.
            if(!resentInviteResult.WithinSmsLimit)
            {
                Snackbar.Add(Resource.SmsInviteLimitWarning, Severity.Warning);
            }
            UpdateResendInviteButton(companyMemberModel, Resource.InviteResent, true);
        }
        
        /// <summary>
        /// Mutates the member model in place, so the new text and disabled state show on the next
        /// render without reloading the list; the re-render is queued through InvokeAsync and not
        /// awaited.
        /// </summary>
        private void UpdateResendInviteButton(CompanyMemberModel companyMemberModel, string buttonText, bool disable)
        {
            companyMemberModel.ResendInviteButtonText = buttonText;
            companyMemberModel.HasResentInvite = disable;
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Opens the edit dialog for the clicked member unless the membership is still a pending
        /// request, which is handled by the approve and deny buttons instead.
        /// </summary>
        private void RowClickEvent(TableRowClickEventArgs<CompanyMemberModel> tableRowClickEventArgs)
        {
            _editTargetMember = tableRowClickEventArgs.Item;
            // The null-conditional makes a null Item fall through this check, so a null item still
            // opens the dialog with no target member.
            if (_editTargetMember?.MembershipStatus == BriroBex.Portable.Common.Enums.CompanyMembershipDisplayStatus.Inviting)
            {
                return;
            }
            _editMemberDialogVisible = true;
        }

        /// <summary>
        /// Called after the edit dialog reports a delete; it removes the object reference stored by
        /// the last row click, so it relies on RowClickEvent having set _editTargetMember to that
        /// row.
        /// </summary>
        private void RemoveMemberFromTable()
        {
            _members.Remove(_editTargetMember);
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Fetches members for CompanyId, maps each DTO to a model, sorts by full name, and
        /// replaces _members, which the table and invite dialog pick up on the next render.
        /// </summary>
        private async Task GetMembers()
        {
            var apiResult = await MembershipService.GetMembersForTable(CompanyId);
            // The null-conditional leaves _members null rather than throwing when the service
            // returns null.
            _members = apiResult?.Select(d => d.ToModel()).OrderBy(d => d.FullName).ToList();
            // Cleared after every load, though only the first load starts with it set.
            _loading = false;
            // Explicit render because the load can finish after the event or lifecycle render has
            // already run.
            StateHasChanged();
        }

        /// <summary>
        /// Approves the pending request, then reloads so the member's new status and action cell
        /// come from the service.
        /// </summary>
        private async Task ApproveRequest(CompanyMemberModel companyMemberModel)
        {
            await MembershipService.ApproveMembershipRequest(CompanyId, companyMemberModel.MembershipId);
            await GetMembers();
        }

        /// <summary>
        /// Denies the pending request, then reloads the list the same way as ApproveRequest.
        /// </summary>
        private async Task DenyRequest(CompanyMemberModel companyMemberModel)
        {
            await MembershipService.DenyMembershipRequest(CompanyId, companyMemberModel.MembershipId);
            await GetMembers();
        }

        /// <summary>
        /// Invoked by InviteMemberDialog once an invite is sent; it reloads so the new invitee
        /// appears in the table.
        /// </summary>
        private async Task InviteSent()
        {
            await GetMembers();
        }

        /// <summary>
        /// Row predicate for the table: keeps a member when the search is blank or when either full
        /// name or email matches it.
        /// </summary>
        private bool Filter(CompanyMemberModel member)
        {
            // Null, empty or whitespace-only text such as "  " counts as no search, so every row
            // passes.
            if (string.IsNullOrWhiteSpace(_searchText))
            {
                return true;
            }
            // Only name and email are searched; job title and team names are not considered.
            return member.FullName.MatchesFilter(_searchText)
                   || member.Email.MatchesFilter(_searchText);
        }
    }
}
