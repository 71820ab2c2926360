/*
 * Renders a dialog for choosing an existing company member to make an admin. When the component
 * initializes, it loads the company's members once, and each search then filters that in-memory
 * list without another fetch. The chosen member is held in SelectedUser, which also controls the
 * search adornment and whether the confirm button is enabled. On confirm, the parent gets the
 * member first, and then the dialog closes itself through the two-way IsVisible binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class AddAdminDialog : ComponentBase
{
    /// <summary>
    /// SVG path markup passed to the autocomplete as its adornment icon.
    /// </summary>
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    [Inject] private ICompanyService _companyService { get; set; }
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public EventCallback<CompanyMemberDto> OnAdminConfirmed { get; set; }
    /// <summary>
    /// Members whose MembershipId is in this list are left out of search results. The empty default
    /// keeps Search working when the parent binds nothing.
    /// </summary>
    [Parameter] public List<long> ExistingAdminMembershipIds { get; set; } = new();

    /// <summary>
    /// Stays empty until OnInitializedAsync finishes, so a search typed before then returns no
    /// matches.
    /// </summary>
    private List<CompanyMemberDto> _members = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddAttribute(1, "IsVisible", IsVisible);
        // Passes BaseDialog's visibility changes on to the parent's IsVisible binding.
        builder.AddAttribute(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddAttribute(3, "Heading", Resources.Resource.AddAdmin);
        builder.AddAttribute(4, "Loading", false);
        // Each nested RenderFragment has its own sequence numbering, so numbering starts again at
        // 0 inside it; the numbers must stay fixed per source position for render diffing to work.
        builder.AddAttribute(5, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(0, "div");
            body.AddAttribute(1, "class", "d-flex flex-column px-6 pb-6 pt-4 gap-4");
            body.AddAttribute(2, "style", "max-width: 500px;");

            body.OpenComponent<MudText>(3);
            body.AddAttribute(4, "Typo", Typo.body1);
            body.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.AddAnyExistingMemberAsAdmin)));
            body.CloseComponent();

            body.OpenComponent<MudText>(6);
            body.AddAttribute(7, "Typo", Typo.body1);
            body.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.ThisWillAllowThemToControlCompany)));
            body.CloseComponent();

            body.OpenElement(9, "div");
            body.AddAttribute(10, "class", "mx-8");
            body.OpenComponent<BrirobexTextAutocomplete<CompanyMemberDto>>(11);
            body.AddAttribute(12, "Label", "Admin");
            body.AddAttribute(13, "ToStringFunc", new Func<CompanyMemberDto, string>(ToStringFunc));
            // The start adornment shows only while nothing is selected and disappears once a
            // member is chosen.
            body.AddAttribute(14, "Adornment", SelectedUser != null ? Adornment.None : Adornment.Start);
            body.AddAttribute(15, "AdornmentIcon", SearchIcon);
            body.AddAttribute(16, "IconSize", Size.Small);
            body.AddAttribute(17, "HelperText", "Search for a user");
            body.AddAttribute(18, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CompanyMemberDto>>>(Search));
            body.AddAttribute(19, "MinCharacters", 1);
            body.AddAttribute(20, "Clearable", false);
            body.AddAttribute(21, "CoerceText", true);
            body.AddAttribute(22, "Margin", Margin.Normal);
            body.AddAttribute(23, "MaxHeight", 350);
            body.AddAttribute(24, "Value", SelectedUser);
            // Creating the callback with this component as receiver re-renders it after the
            // assignment, so the adornment and the button's Disabled state are recalculated.
            body.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<CompanyMemberDto>(this, (CompanyMemberDto value) => SelectedUser = value));
            // The same template draws both the dropdown rows and the selected entry.
            body.AddAttribute(26, "ItemTemplate", MemberTemplate);
            body.AddAttribute(27, "ItemSelectedTemplate", MemberTemplate);
            body.CloseComponent();
            body.CloseElement();

            body.OpenElement(28, "div");
            body.AddAttribute(29, "class", "d-flex justify-center");
            body.OpenComponent<HyperText>(30);
            body.AddAttribute(31, "Href", $"/Company/{CompanyId}/Members");
            body.AddAttribute(32, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.CantFindThemInviteToCompany)));
            body.CloseComponent();
            body.CloseElement();

            body.OpenComponent<BrirobexButton>(33);
            // Keeps Confirm from running without a selection.
            body.AddAttribute(34, "Disabled", SelectedUser == null);
            body.AddAttribute(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            body.AddAttribute(36, "FullWidth", true);
            body.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.AddAdmin)));
            body.CloseComponent();

            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// ProfileImage is null-checked, so a member without an image still renders with a null
    /// ImageUri.
    /// </summary>
    private RenderFragment<CompanyMemberDto> MemberTemplate => member => item =>
    {
        item.OpenElement(0, "div");
        item.AddAttribute(1, "class", "d-flex");
        item.OpenComponent<UserAvatar>(2);
        item.AddAttribute(3, "Class", "mr-2 align-self-center");
        item.AddAttribute(4, "Name", member.FullName);
        item.AddAttribute(5, "ImageUri", member.ProfileImage?.Uri);
        item.CloseComponent();
        item.OpenElement(6, "div");
        item.OpenComponent<MudText>(7);
        item.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, member.FullName)));
        item.CloseComponent();
        item.OpenComponent<MudText>(9);
        item.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(0, member.Email)));
        item.CloseComponent();
        item.CloseElement();
        item.CloseElement();
    };

    protected override async Task OnInitializedAsync()
    {
        // Fetched only once per component instance, so a later change to CompanyId does not reload
        // the list.
        _members = await _companyService.GetCompanyMembers(CompanyId);
        await base.OnInitializedAsync();
    }

    private CompanyMemberDto SelectedUser { get; set; }

    private Task<IEnumerable<CompanyMemberDto>> Search(string searchText, CancellationToken cancellationToken)
    {
        // A member matches if it is not already an admin and the text appears in FullName or
        // Email, ignoring case under the current culture; a null field counts as no match. For
        // example, "lee" matches a member named "Ann Lee" unless her MembershipId is already in
        // the list.
        return Task.FromResult(_members.Where(member => !ExistingAdminMembershipIds.Contains(member.MembershipId) && (
            (member.FullName?.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ?? false)
            || (member.Email?.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ?? false))));
    }

    private string ToStringFunc(CompanyMemberDto dto)
    {
        // A null value gives null, so a cleared selection shows no text.
        return dto?.FullName;
    }

    private async Task Confirm()
    {
        // The parent gets the selection before the dialog hides. Setting IsVisible locally and
        // then raising IsVisibleChanged keeps the parent's bound value in step with the closed
        // state.
        await OnAdminConfirmed.InvokeAsync(SelectedUser);
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }
}
