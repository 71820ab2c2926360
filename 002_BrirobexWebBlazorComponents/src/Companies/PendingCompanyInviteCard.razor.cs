/*
 * Shows one pending company invite as a card with the company logo, the company name, how long ago
 * the invite was last modified, and buttons to accept or decline it. Each button calls the
 * membership service with the invite's MembershipId. On success the card shows a snackbar and
 * raises its callbacks so the parent can react and reload. While a call is in flight, a shared
 * loading flag disables both buttons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
using Portable;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Companies;

public class PendingCompanyInviteCard : ComponentBase
{
    /// <summary>
    /// Required. BuildRenderTree renders nothing while it is null. MembershipId drives both
    /// actions, and CompanyName, CompanyLogo and LastModifiedUtc feed the display.
    /// </summary>
    [Parameter, EditorRequired]
    public CompanyMembershipDto Invite { get; set; } = null!;
    
    /// <summary>
    /// Raised after any successful accept or decline, so the parent can fetch its invite list
    /// again.
    /// </summary>
    [Parameter]
    public EventCallback InvitesUpdated { get; set; }
    
    /// <summary>
    /// Raised only after a successful accept, and always before InvitesUpdated.
    /// </summary>
    [Parameter]
    public EventCallback ApprovedPendingCompanyInvite { get; set; }
    
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IMembershipService MembershipService { get; set; } = null!;

    /// <summary>
    /// True for the duration of a service call. It is bound to Disabled on both buttons, so a
    /// second click cannot start another call while one is pending.
    /// </summary>
    private bool _loading;
    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private async Task AcceptInvite()
    {
        _loading = true;
        
        // Only a true result counts as success. On false no snackbar or callback fires and the
        // buttons are simply enabled again.
        if (await MembershipService.AcceptCompanyInvite(Invite.MembershipId))
        {
            Snackbar.Add(Resource.AcceptedInvite, Severity.Success);
            
            // This must run before InvitesUpdated: the parent marks the acceptance here, and its
            // reload only reports completion if that mark is already set when the list comes back
            // empty.
            await ApprovedPendingCompanyInvite.InvokeAsync();
            await InvitesUpdated.InvokeAsync();
        }

        _loading = false;
    }
    
    private async Task DeclineInvite()
    {
        _loading = true;
        
        if (await MembershipService.DeclineCompanyInvite(Invite.MembershipId))
        {
            Snackbar.Add(Resource.DeclinedInvite, Severity.Success);
            
            await InvitesUpdated.InvokeAsync();
        }

        _loading = false;
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match each frame across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Invite is null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "company-invite-container");
        builder.AddAttribute(2, "style", "text-align: left");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex align-center gap-4");

        builder.OpenComponent<CompanyListItem>(5);
        builder.AddComponentParameter(6, "Name", Invite.CompanyName);
        // CompanyLogo may be null, in which case Uri is null; the name is hidden on the logo
        // because it is shown in the text beside it.
        builder.AddComponentParameter(7, "Uri", Invite.CompanyLogo?.Uri);
        builder.AddComponentParameter(8, "Size", MudBlazor.Size.Medium);
        builder.AddComponentParameter(9, "HasBorder", false);
        builder.AddComponentParameter(10, "ShowName", false);
        builder.CloseComponent();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex flex-column");

        builder.OpenComponent<BrirobexText>(13);
        builder.AddComponentParameter(14, "Size", FontSize.TextSm);
        builder.AddComponentParameter(15, "Weight", FontWeight.Semibold);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(textBuilder =>
        {
            textBuilder.AddContent(17, Invite.CompanyName);
        }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(18);
        builder.AddComponentParameter(19, "Size", FontSize.TextSm);
        builder.AddComponentParameter(20, "Weight", FontWeight.Regular);
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(textBuilder =>
        {
            // Displays the time elapsed since the invite was last modified rather than an absolute
            // timestamp.
            textBuilder.AddContent(22, DateTimeExtensions.TimeStringSinceUtc(Invite.LastModifiedUtc));
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "d-flex gap-3");

        builder.OpenComponent<BrirobexIconButton>(25);
        builder.AddComponentParameter(26, "Type", Enums.ButtonType.Secondary);
        builder.AddComponentParameter(27, "Icon", "icon-check-circle");
        builder.AddComponentParameter(28, "Disabled", _loading);
        // Creating the callback with this as receiver makes the card re-render around the handler,
        // so Disabled reflects _loading while the call runs.
        builder.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create(this, AcceptInvite));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexIconButton>(30);
        builder.AddComponentParameter(31, "Type", Enums.ButtonType.SecondaryDestructive);
        builder.AddComponentParameter(32, "Icon", "icon-x-circle");
        builder.AddComponentParameter(33, "Disabled", _loading);
        builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create(this, DeclineInvite));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
