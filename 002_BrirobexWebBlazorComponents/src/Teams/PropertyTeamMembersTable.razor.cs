/*
 * Renders a property team's members as a table, or a plain "no members" panel when the list is
 * empty. Each row offers a menu to change admin status, check-in notifications and the property
 * contact, but only when the viewer's active company owns the team. BuildRenderTree passes the
 * list and filter to StandardTable, using RenderHeader and RenderRow as templates; each row is
 * split into info, roles, notification and action cells. Menu clicks call the property team
 * service. On success the component updates the member DTO in place, shows a snackbar, raises
 * InfoChanged and then re-renders itself.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos;
using Portable.Dtos.Teams;
using Portable.Dtos.User;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Teams;

public class PropertyTeamMembersTable : ComponentBase
{
    /// <summary>
    /// Shared style for the Invited and RequestedToJoin status chips, so both statuses look the
    /// same.
    /// </summary>
    private const string MistChipStyle = "background-color: var(--web-mist); align-self: center";

    /// <summary>
    /// Must not be null, since BuildRenderTree calls Any() on it. Successful actions change these
    /// DTO objects in place, so the parent's list sees the new admin and notification flags.
    /// </summary>
    [Parameter] public List<TeamMemberDto> Members { get; set; }

    /// <summary>
    /// The user id or null of the current property contact
    /// </summary>
    [Parameter] public long? CompanyContactUserId { get; set; }

    /// <summary>
    /// Sent with every service call made from the row menus.
    /// </summary>
    [Parameter] public long PropertyId { get; set; }

    /// <summary>
    /// Must be set before rows render, because TeamIsInUsersCompany reads ActiveCompanyId for every
    /// action cell.
    /// </summary>
    [Parameter] public UserInfoDto User { get; set; }

    /// <summary>
    /// Raised after each successful update and awaited before this component re-renders, so the
    /// parent can reload its data first.
    /// </summary>
    [Parameter] public EventCallback InfoChanged { get; set; }

    /// <summary>
    /// Used both to decide whether menus appear and as the company id when a property contact is
    /// assigned.
    /// </summary>
    [Parameter] public long TeamCompanyId { get; set; }

    /// <summary>
    /// Passed unchanged to StandardTable, which applies it to the rows.
    /// </summary>
    [Parameter] public Func<TeamMemberDto, bool> FilterFunc { get; set; }

    [Inject] private IPropertyTeamService PropertyTeamService { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Example: ActiveCompanyId 7 with TeamCompanyId 7 shows the menus; with TeamCompanyId 8 every
    /// action cell stays empty.
    /// </summary>
    private bool TeamIsInUsersCompany => User.ActiveCompanyId == TeamCompanyId;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer div is emitted in both branches so the component always has one root element.
        builder.OpenElement(0, "div");
        if (Members.Any())
        {
            builder.OpenComponent<StandardTable<TeamMemberDto>>(1);
            builder.AddComponentParameter(2, "Items", Members);
            builder.AddComponentParameter(3, "FilterFunc", FilterFunc);
            builder.AddComponentParameter(4, "Elevation", 0);
            builder.AddComponentParameter(5, "TableClass", "members-table");
            builder.AddComponentParameter(6, "HeaderClass", "members-table-header");
            builder.AddComponentParameter(7, "RowClass", "members-table-row");
            // The method group is cast to RenderFragment; RowTemplate wraps RenderRow so each
            // member gets its own fragment.
            builder.AddComponentParameter(8, "HeaderContent", (RenderFragment)RenderHeader);
            builder.AddComponentParameter(9, "RowTemplate",
                (RenderFragment<TeamMemberDto>)(member => row => RenderRow(row, member)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "pa-5");
            builder.AddAttribute(12, "style", "background-color: var(--web-cloud)");
            builder.OpenComponent<BrirobexText>(13);
            builder.AddComponentParameter(14, "Weight", FontWeight.ExtraBold);
            builder.AddComponentParameter(15, "Size", FontSize.Body);
            // Nested fragments get their own builder, so their sequence numbers restart at 0
            // without clashing with the outer ones.
            builder.AddComponentParameter(16, "ChildContent",
                (RenderFragment)(text => text.AddContent(0, Resource.NoMembersInTeam)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        // Only the name column is sortable, ascending by FullName at first; the other headers are
        // plain text.
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "Style", "width: 50%; min-width: 300px");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudTableSortLabel<TeamMemberDto>>(0);
            cell.AddComponentParameter(1, "InitialDirection", SortDirection.Ascending);
            cell.AddComponentParameter(2, "SortBy", new Func<TeamMemberDto, object>(m => m.FullName));
            cell.AddComponentParameter(3, "ChildContent", HeaderText(Resource.NameHeader));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(3);
        builder.AddComponentParameter(4, "ChildContent", HeaderText(Resource.Roles));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(5);
        builder.AddComponentParameter(6, "ChildContent", HeaderText(Resource.Notifications));
        builder.CloseComponent();

        // An empty header over the actions column keeps the header count at four, matching the
        // four cells in each row.
        builder.OpenComponent<MudTh>(7);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment that captures the label, so the three text headers share one look.
    /// </summary>
    private static RenderFragment HeaderText(string text) => builder =>
    {
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Size", FontSize.Caption);
        builder.AddComponentParameter(2, "Weight", FontWeight.Regular);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };

    private void RenderRow(RenderTreeBuilder builder, TeamMemberDto member)
    {
        // Cell order must match the header order in RenderHeader: info, roles, notifications,
        // actions.
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell => RenderMemberInfo(cell, member)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(2);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(cell => RenderRoles(cell, member)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(4);
        builder.AddComponentParameter(5, "ChildContent",
            (RenderFragment)(cell => RenderNotificationState(cell, member)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(6);
        builder.AddComponentParameter(7, "Style", "text-align: end;");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(cell => RenderActions(cell, member)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws the avatar next to a column of name, phone and email. The overflow-wrap setting lets
    /// long emails or numbers break inside the cell.
    /// </summary>
    private static void RenderMemberInfo(RenderTreeBuilder builder, TeamMemberDto member)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-3");

        builder.OpenComponent<UserAvatar>(2);
        builder.AddComponentParameter(3, "Name", member.FullName);
        builder.AddComponentParameter(4, "ImageUri", member.ProfileImage?.Uri);
        builder.AddComponentParameter(5, "Style", "align-self: center;");
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex flex-column");
        builder.AddAttribute(8, "style", "overflow-wrap: anywhere");
        // The name is bold; phone and email pass no weight, so BrirobexText keeps its own default.
        RenderBodyText(builder, 9, member.FullName, FontWeight.Bold);
        RenderBodyText(builder, 10, member.PhoneNumber);
        RenderBodyText(builder, 11, member.Email);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// The region lets the caller's sequence number identify each text block, so the three calls
    /// can reuse the inner numbers 0–3. Weight is only passed when given, leaving the component
    /// default otherwise.
    /// </summary>
    private static void RenderBodyText(RenderTreeBuilder builder, int sequence, string text, FontWeight? weight = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Size", FontSize.Body);
        if (weight.HasValue)
        {
            builder.AddComponentParameter(2, "Weight", weight.Value);
        }

        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The chips are independent, so one member can show an admin chip, a contact chip and one
    /// status chip together. Each chip has its own region number (0–3).
    /// </summary>
    private void RenderRoles(RenderTreeBuilder builder, TeamMemberDto member)
    {
        if (member.IsPropertyAdmin)
        {
            RenderRoleChip(builder, 0, Resource.PropertyAdmin, "align-self: center");
        }

        if (IsContact(member))
        {
            RenderRoleChip(builder, 1, Resource.PropertyContact,
                "background-color: var(--web-emerald-100); align-self: center");
        }

        // Only Invited and RequestedToJoin get a chip; any other status adds nothing.
        switch (member.CompanyMembershipStatus)
        {
            case CompanyMembershipStatus.Invited:
                RenderRoleChip(builder, 2, Resource.Invited, MistChipStyle);
                break;
            case CompanyMembershipStatus.RequestedToJoin:
                RenderRoleChip(builder, 3, Resource.RequestedToJoin, MistChipStyle);
                break;
        }
    }

    private static void RenderRoleChip(RenderTreeBuilder builder, int sequence, string text, string style)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Outlined);
        builder.AddComponentParameter(2, "Text", text);
        builder.AddComponentParameter(3, "Class", "special-role-chip");
        builder.AddComponentParameter(4, "Style", style);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void RenderNotificationState(RenderTreeBuilder builder, TeamMemberDto member)
    {
        // The check icon appears only for admins whose notifications are on; non-admins get an
        // empty cell whatever their flag is.
        if (!member.IsCheckInNotificationsDisabled && member.IsPropertyAdmin)
        {
            builder.OpenComponent<MudIcon>(0);
            builder.AddComponentParameter(1, "Color", Color.Primary);
            builder.AddComponentParameter(2, "Size", Size.Medium);
            builder.AddComponentParameter(3, "Icon", "icon-check");
            builder.CloseComponent();
        }
    }

    private void RenderActions(RenderTreeBuilder builder, TeamMemberDto member)
    {
        // Users outside the team's company get an empty cell with no menu.
        if (!TeamIsInUsersCompany)
        {
            return;
        }

        builder.OpenComponent<BrirobexMenu>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(menu => RenderMenuItems(menu, member)));
        builder.CloseComponent();
    }

    private void RenderMenuItems(RenderTreeBuilder builder, TeamMemberDto member)
    {
        // Non-admins only get "set admin". Admins get a notification toggle and "remove admin".
        // The lambdas read the member when clicked, not when drawn.
        if (!member.IsPropertyAdmin)
        {
            RenderMenuItem(builder, 0, () => UpdatePropertyAdmin(member, !member.IsPropertyAdmin),
                Resource.SetPropertyAdmin);
        }
        else
        {
            // Passes the current disabled flag; UpdateCheckInNotifications inverts it. For
            // example, disabled=true sends DisableCheckInOutNotifications=false, which turns
            // notifications back on.
            RenderMenuItem(builder, 1, () => UpdateCheckInNotifications(member, member.IsCheckInNotificationsDisabled),
                member.IsCheckInNotificationsDisabled
                    ? Resource.EnableCheckInOutNotifications
                    : Resource.DisableCheckInOutNotifications);
            RenderMenuItem(builder, 2, () => UpdatePropertyAdmin(member, !member.IsPropertyAdmin),
                Resource.RemovePropertyAdmin);
        }

        // Offered only to active members who have a user id and are not already the contact, since
        // AssignPropertyContact needs UserId.
        if (!IsContact(member) && member.CompanyMembershipStatus == CompanyMembershipStatus.Active &&
            member.UserId.HasValue)
        {
            RenderMenuItem(builder, 3, () => AssignPropertyContact(member), Resource.SetPropertyContact);
        }
    }

    private void RenderMenuItem(RenderTreeBuilder builder, int sequence, Func<Task> onClick, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexMenuItem>(0);
        // The callback is created with this component as its receiver, so Blazor re-renders it
        // after the handler finishes. The click arguments are ignored.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private async Task UpdatePropertyAdmin(TeamMemberDto member, bool isPropertyAdmin)
    {
        var updateTeamDto = new UpdatePropertyTeamMemberDto()
        {
            TeamMembershipId = member.TeamMembershipId,
            IsPropertyAdmin = isPropertyAdmin
        };
        // On failure nothing is shown here and the DTO is left as it was.
        if (!await PropertyTeamService.UpdatePropertyAdmin(PropertyId, updateTeamDto))
        {
            return;
        }

        // The resource text is used as a format string, with the member's name as its argument.
        string message = isPropertyAdmin ? Resource.WasSetAsPropertyAdmin : Resource.WasRemovedAsPropertyAdmin;
        Snackbar.Add(string.Format(message, member.FullName), Severity.Success);
        // The local flag changes only after the server accepts the change, so chips and menu items
        // match the saved state.
        member.IsPropertyAdmin = isPropertyAdmin;

        await InfoChanged.InvokeAsync();
        // InvokeAsync runs StateHasChanged through the component's renderer context.
        await InvokeAsync(StateHasChanged);
    }

    private async Task AssignPropertyContact(TeamMemberDto member)
    {
        // Error path for a member without a user account; the menu normally hides this action for
        // them.
        if (!member.UserId.HasValue)
        {
            Snackbar.Add(Resource.UnableToSetContact, Severity.Error);
            return;
        }

        if (!await PropertyTeamService.UpdateCompanyContactForProperty(PropertyId, TeamCompanyId,
                member.UserId.Value))
        {
            return;
        }

        // CompanyContactUserId is not changed here, so the contact chip and menu only move when
        // the parent passes a new value, for example in response to InfoChanged.
        Snackbar.Add(string.Format(Resource.WasSetAsPropertyContact, member.FullName), Severity.Success);

        await InfoChanged.InvokeAsync();
        await InvokeAsync(StateHasChanged);
    }

    private bool IsContact(TeamMemberDto member)
    {
        // The null check matters because lifted nullable equality treats null == null as true.
        // Without it, every member with no user would count as the contact whenever no contact is
        // set.
        return member.UserId != null && member.UserId == CompanyContactUserId;
    }

    private async Task UpdateCheckInNotifications(TeamMemberDto member, bool isNotificationsDisabled)
    {
        var updateTeamDto = new UpdatePropertyTeamMemberDto()
        {
            TeamMembershipId = member.TeamMembershipId,
            DisableCheckInOutNotifications = !isNotificationsDisabled
        };
        if (!await PropertyTeamService.UpdateCheckInNotifications(PropertyId, updateTeamDto))
        {
            return;
        }

        // The message follows the value that was requested, which is saved on the DTO only after
        // the service call succeeds.
        var message = updateTeamDto.DisableCheckInOutNotifications
            ? Resource.CheckinNotificationsDisabled
            : Resource.CheckinNotificationsEnabled;
        member.IsCheckInNotificationsDisabled = updateTeamDto.DisableCheckInOutNotifications;

        Snackbar.Add(string.Format(message, member.FullName), Severity.Success);

        await InfoChanged.InvokeAsync();
        await InvokeAsync(StateHasChanged);
    }
}
