/*
 * Blazor page, written as a hand-built render tree, for system administrators to list users with
 * elevated privileges and change their level. OnInitializedAsync loads the list once into _users,
 * and BuildRenderTree draws a searchable, sortable table and a panel for promoting users by email.
 * Each row's level drop-down calls the service by user id. The panel's Add button instead sends
 * every comma-separated email to the service and merges the returned users back into _users. Both
 * paths update the in-memory list only after the service reports success, so the table shows saved
 * values.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Constants;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.Users;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/SystemMaintenance/AdminUsers")]
public class AdminUsers : ComponentBase
{
    /// <summary>
    /// Starts empty so the first render, which can happen before OnInitializedAsync finishes
    /// awaiting the service, draws an empty table rather than failing on null.
    /// </summary>
    private List<UserWithElevatedPrivilegesDto> _users = new List<UserWithElevatedPrivilegesDto>();
    /// <summary>
    /// Raw text of the promote box; after Add it is replaced by only the emails that failed, so
    /// they can be corrected and retried.
    /// </summary>
    private string _emailCsv = "";
    /// <summary>
    /// Level applied by the Add button; the promote drop-down offers only Standard and Full, so
    /// None cannot be chosen here.
    /// </summary>
    private ElevatedPrivilege _promoteToLevel = ElevatedPrivilege.Standard;
    /// <summary>
    /// Starts null; Filter treats null, empty or whitespace as "show all".
    /// </summary>
    private string _searchString;

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.NavSysAdminAdminUsers);
        builder.CloseComponent();

        builder.OpenComponent<LoggedInAuthorizeView>(2);
        // Content is only rendered for the SystemAdministrator role.
        builder.AddComponentParameter(3, "Roles", new List<UserRoleType> { UserRoleType.SystemAdministrator });
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(5, "div");
            content.AddAttribute(6, "class", "pa-6");
            BuildUsersTable(content);
            BuildPromotePanel(content);
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void BuildUsersTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<StandardTable<UserWithElevatedPrivilegesDto>>(10);
        builder.AddComponentParameter(11, "Items", _users);
        builder.AddComponentParameter(12, "Heading", "Admin Users");
        // The table calls Filter per item. _searchString changes through an EventCallback created
        // on this component, which re-renders it, so the rows are filtered again.
        builder.AddComponentParameter(13, "FilterFunc", new Func<UserWithElevatedPrivilegesDto, bool>(Filter));
        builder.AddAttribute(14, "ToolBarActions", (RenderFragment)BuildSearchField);
        builder.AddAttribute(15, "HeaderContent", (RenderFragment)BuildHeader);
        // The lambda captures each row's dto, so BuildRow and its drop-down callback act on that
        // specific user object.
        builder.AddAttribute(16, "RowTemplate",
            (RenderFragment<UserWithElevatedPrivilegesDto>)(user => row => BuildRow(row, user)));
        builder.CloseComponent();
    }

    private void BuildSearchField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(20);
        builder.AddComponentParameter(21, "Placeholder", "Search");
        builder.AddComponentParameter(22, "Variant", Variant.Outlined);
        builder.AddComponentParameter(23, "Margin", Margin.Dense);
        builder.AddComponentParameter(24, "DebounceInterval", (double)TextFieldConstants.RegularDebounceInterval);
        builder.AddComponentParameter(25, "Adornment", Adornment.Start);
        builder.AddComponentParameter(26, "AdornmentIcon", Icons.Material.Filled.Search);
        builder.AddComponentParameter(27, "IconSize", Size.Small);
        builder.AddComponentParameter(28, "Value", _searchString);
        // Binding Value and ValueChanged by hand is the render-tree form of two-way binding;
        // without the callback, typing would not reach Filter.
        builder.AddComponentParameter(29, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => _searchString = value));
        builder.CloseComponent();
    }

    private static void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(30);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UserWithElevatedPrivilegesDto>>(32);
            // Only the Name column sets InitialDirection, so the table opens sorted by name
            // ascending.
            header.AddComponentParameter(33, "SortBy", new Func<UserWithElevatedPrivilegesDto, object>(u => u.FullName));
            header.AddComponentParameter(34, "InitialDirection", SortDirection.Ascending);
            header.AddAttribute(35, "ChildContent", (RenderFragment)(label => label.AddContent(36, "Name")));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(37);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UserWithElevatedPrivilegesDto>>(39);
            header.AddComponentParameter(40, "SortBy", new Func<UserWithElevatedPrivilegesDto, object>(u => u.Email));
            header.AddAttribute(41, "ChildContent", (RenderFragment)(label => label.AddContent(42, "Email")));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(43);
        builder.AddAttribute(44, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<UserWithElevatedPrivilegesDto>>(45);
            // Sorting by the enum value orders by its underlying number, not by the displayed
            // name.
            header.AddComponentParameter(46, "SortBy", new Func<UserWithElevatedPrivilegesDto, object>(u => u.ElevatedPrivilegeLevel));
            header.AddAttribute(47, "ChildContent", (RenderFragment)(label => label.AddContent(48, "Level")));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildRow(RenderTreeBuilder builder, UserWithElevatedPrivilegesDto user)
    {
        builder.OpenComponent<MudTd>(50);
        builder.AddAttribute(51, "ChildContent", (RenderFragment)(cell => cell.AddContent(52, user.FullName)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(53);
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(cell => cell.AddContent(55, user.Email)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(56);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudSelect<ElevatedPrivilege>>(58);
            // The displayed value is read from the dto, so if the update fails the dto is
            // unchanged and the next render shows the old level again.
            cell.AddComponentParameter(59, "Value", user.ElevatedPrivilegeLevel);
            cell.AddComponentParameter(60, "ValueChanged",
                EventCallback.Factory.Create<ElevatedPrivilege>(this,
                    new Func<ElevatedPrivilege, Task>(value => UpdatePrivilegeLevel(user, value))));
            cell.AddComponentParameter(61, "Variant", Variant.Outlined);
            cell.AddComponentParameter(62, "Margin", Margin.Dense);
            cell.AddComponentParameter(63, "Dense", true);
            cell.AddAttribute(64, "ChildContent", (RenderFragment)(items =>
            {
                // Sequence numbers step by two because BuildPrivilegeItem uses both sequence and
                // sequence + 1. Blazor diffs by sequence, so each position needs its own fixed
                // numbers.
                BuildPrivilegeItem(items, 65, ElevatedPrivilege.None);
                BuildPrivilegeItem(items, 67, ElevatedPrivilege.Standard);
                BuildPrivilegeItem(items, 69, ElevatedPrivilege.Full);
            }));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildPromotePanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(80);
        builder.AddComponentParameter(81, "Class", "pa-10 mt-10");
        builder.AddComponentParameter(82, "Style", "border-radius: 12px;");
        builder.AddComponentParameter(83, "Elevation", 1);
        builder.AddComponentParameter(84, "Width", "800px");
        builder.AddAttribute(85, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudText>(86);
            paper.AddComponentParameter(87, "Typo", Typo.h6);
            paper.AddAttribute(88, "ChildContent", (RenderFragment)(text => text.AddContent(89, "Give privileges to new users")));
            paper.CloseComponent();

            paper.OpenComponent<MudText>(90);
            paper.AddComponentParameter(91, "Typo", Typo.body1);
            paper.AddAttribute(92, "ChildContent", (RenderFragment)(text =>
                text.AddContent(93, "Users must have @brirobex.co.nz or @getonside.com email addresses")));
            paper.CloseComponent();

            paper.OpenElement(94, "div");
            paper.AddAttribute(95, "class", "d-flex align-end");

            paper.OpenComponent<MudTextField<string>>(96);
            paper.AddComponentParameter(97, "Placeholder", "Email (csv)");
            paper.AddComponentParameter(98, "Value", _emailCsv);
            paper.AddComponentParameter(99, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => _emailCsv = value));
            paper.CloseComponent();

            paper.OpenComponent<MudSelect<ElevatedPrivilege>>(100);
            paper.AddComponentParameter(101, "Class", "mx-6");
            paper.AddComponentParameter(102, "Variant", Variant.Outlined);
            paper.AddComponentParameter(103, "Margin", Margin.Dense);
            paper.AddComponentParameter(104, "Dense", true);
            paper.AddComponentParameter(105, "Value", _promoteToLevel);
            paper.AddComponentParameter(106, "ValueChanged",
                EventCallback.Factory.Create<ElevatedPrivilege>(this, (ElevatedPrivilege value) => _promoteToLevel = value));
            paper.AddAttribute(107, "ChildContent", (RenderFragment)(items =>
            {
                BuildPrivilegeItem(items, 108, ElevatedPrivilege.Standard);
                BuildPrivilegeItem(items, 110, ElevatedPrivilege.Full);
            }));
            paper.CloseComponent();

            paper.OpenComponent<BrirobexButton>(112);
            // Passing this as the receiver makes Blazor re-render the page after the bulk update,
            // showing the merged _users and the reduced _emailCsv.
            paper.AddComponentParameter(113, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(UpdatePrivilegeLevel)));
            paper.AddAttribute(114, "ChildContent", (RenderFragment)(button => button.AddContent(115, "Add")));
            paper.CloseComponent();

            paper.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits one drop-down option and uses two sequence numbers, sequence for the item and sequence
    /// + 1 for its Value, so callers must leave a gap of two between calls.
    /// </summary>
    private static void BuildPrivilegeItem(RenderTreeBuilder builder, int sequence, ElevatedPrivilege privilege)
    {
        builder.OpenComponent<MudSelectItem<ElevatedPrivilege>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Value", privilege);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Runs once per component instance; later changes are applied to this list locally instead
        // of reloading it.
        _users = await SystemService.GetAllUsersWithElevatedPrivileges();

        await base.OnInitializedAsync();
    }
    private async Task UpdatePrivilegeLevel(UserWithElevatedPrivilegesDto user,
        ElevatedPrivilege privilegeLevel)
    {
        // This overload takes the user id and returns a bool. Only on true is the dto changed and
        // a success message shown; on false nothing is reported.
        if (await SystemService.SetUserPrivilegeLevel(user.Id, privilegeLevel))
        { 
            Snackbar.Add($"{user.Email} privilege level set to {privilegeLevel}", Severity.Success);
            // Mutating the shared dto in place updates the row directly, since the table's Items
            // is this same _users list.
            user.ElevatedPrivilegeLevel = privilegeLevel;
        }

    }
    /// <summary>
    /// Bulk promote. For example, "a@x, b@y" splits into "a@x" and " b@y", which are trimmed and
    /// then checked and sent one at a time. Each email either succeeds or ends up in failedEmails.
    /// </summary>
    private async Task UpdatePrivilegeLevel()
    {
        // Clears messages from an earlier run so only this batch's results are visible.
        Snackbar.Clear();
        var failedEmails = new List<string>();
        foreach (var emailEntry in _emailCsv.Split(','))
        {
            var email = emailEntry.Trim();
            // Emails without an allowed company extension are rejected here, before any service
            // call, and kept for retry.
            if (!EmailConstants.HasBrirobexEmailExtension(email))
            {
                Snackbar.Add($"{email} does not have an Brirobex company extension", Severity.Error);
                failedEmails.Add(email);
                continue;
            }

            // This overload takes an email and returns the updated user, or null on failure.
            var updatedUser = await SystemService.SetUserPrivilegeLevel(email, _promoteToLevel);
            if (updatedUser != null)
            {
                Snackbar.Add($"{email} privilege level set to {_promoteToLevel}", Severity.Success);
                // Removing any entry with the same Id before adding stops a user who was already
                // listed from appearing twice. The refreshed entry goes to the end of the list.
                _users.RemoveAll(u => u.Id == updatedUser.Id);
                _users.Add(updatedUser);
                continue;
            }

            // Failure messages require interaction, so they stay until dismissed, unlike the
            // success messages.
            Snackbar.Add($"Failed to update {email}", Severity.Error, opt => opt.RequireInteraction = true);
            failedEmails.Add(email);
        }

        // Writes back only the failed emails, comma-joined. If all succeed, the box is emptied.
        _emailCsv = string.Join(',', failedEmails);
    }
    private bool Filter(UserWithElevatedPrivilegesDto user)
    {
        if (string.IsNullOrWhiteSpace(_searchString))
        {
            return true;
        }
        // Upper-casing both sides with the invariant culture makes the match case-insensitive. For
        // example, "full" becomes "FULL" and matches the level name Full as well as any name or
        // email containing it.
        var search = _searchString.ToUpperInvariant();
        // Substring match on name, email or the enum's name; a row is kept if any one field
        // matches.
        if(user.FullName.ToUpperInvariant().Contains(search) 
           || user.Email.ToUpperInvariant().Contains(search) 
           || user.ElevatedPrivilegeLevel.ToString().ToUpperInvariant().Contains(search))
        {
            return true;
        }

        return false;
    }
}
