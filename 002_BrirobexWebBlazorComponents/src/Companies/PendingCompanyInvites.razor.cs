/*
 * Lists the current user's company memberships with status Invited and renders a card for each,
 * with a spinner until the first fetch completes. Every card calls back into LoadData after the
 * user responds, so the list refetches and answered invites drop out. A flag set by any card's
 * acceptance lets the component tell its parent once no invites remain and at least one was
 * accepted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Companies;

public class PendingCompanyInvites : ComponentBase
{
    [Parameter, EditorRequired]
    public UserInfoDto User { get; set; } = null!;

    [Parameter]
    public EventCallback ApprovedPendingCompanyInvite { get; set; }

    [Inject]
    private IMembershipService MembershipService { get; set; } = null!;

    /// <summary>
    /// Replaced wholesale on every LoadData call, never edited in place.
    /// </summary>
    private List<CompanyMembershipDto> _pendingInvites = new();

    private bool AllPendingCompanyInvitesRespondedTo
        => !_pendingInvites.Any();

    /// <summary>
    /// Starts true so the spinner shows before the first fetch. It is never set back to true, so
    /// later reloads keep showing the current list.
    /// </summary>
    private bool _loading = true;

    protected override async Task OnInitializedAsync()
    {
        await LoadData();
    }

    /// <summary>
    /// Runs once on initialisation and again each time a card reports a response.
    /// </summary>
    private async Task LoadData()
    {
        var invites = await MembershipService.GetCompanyMembershipsForUser(User!.UserId, CompanyMembershipStatus.Invited);

        // A null service result is treated as an empty list.
        _pendingInvites = invites ?? new List<CompanyMembershipDto>();
        
        _loading = false;

        // With two invites, accepting the first sets the flag but one invite remains, so nothing
        // is raised; declining the second leaves zero, so the event fires. If both are declined
        // the flag stays false and no event fires.
        if (AllPendingCompanyInvitesRespondedTo && _atLeastOnePendingCompanyInviteAccepted)
        {
            await ApprovedPendingCompanyInvite.InvokeAsync();
        }
    }

    /// <summary>
    /// Set by Approved and never reset, so it covers any acceptance during the component's
    /// lifetime.
    /// </summary>
    private bool _atLeastOnePendingCompanyInviteAccepted;

    private void Approved()
    {
        _atLeastOnePendingCompanyInviteAccepted = true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loading)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-center justify-center py-10");
            builder.AddAttribute(2, "style", "height: 200px");
            builder.OpenComponent<MudProgressCircular>(3);
            builder.AddComponentParameter(4, "Indeterminate", true);
            builder.AddComponentParameter(5, "Color", MudBlazor.Color.Primary);
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        // With no invites and loading finished, nothing at all is rendered.
        if (_pendingInvites.Any())
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "pending-company-invites-container");

            builder.OpenComponent<BrirobexText>(8);
            builder.AddComponentParameter(9, "Size", FontSize.TextMd);
            builder.AddComponentParameter(10, "Weight", FontWeight.Semibold);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(12, Resource.PendingCompanyInvites);
            }));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(13);
            builder.AddComponentParameter(14, "Size", FontSize.TextSm);
            builder.AddComponentParameter(15, "Weight", FontWeight.Regular);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(17, Resource.YouHavePendingInvitesAwaitingYourResponsePleaseTakeAMomentToAcceptOrDeny);
            }));
            builder.CloseComponent();

            foreach (var invite in _pendingInvites)
            {
                builder.OpenComponent<PendingCompanyInviteCard>(18);
                builder.AddComponentParameter(19, "Invite", invite);
                // Each card triggers a full refetch rather than removing its own entry locally.
                builder.AddComponentParameter(20, "InvitesUpdated", EventCallback.Factory.Create(this, LoadData));
                builder.AddComponentParameter(21, "ApprovedPendingCompanyInvite", EventCallback.Factory.Create(this, Approved));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
