/*
 * Shows a message after a login link has been sent, with a Resend button and a button to sign in
 * with a password instead. Resend asks the authentication service for an email-only link and shows
 * a loading state while the call runs. It then disables itself and may navigate to the link-sent
 * page. The two private flags are the state that ResendLink and BuildRenderTree share.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Authentication;

public class LoginLinkResultView : ComponentBase
{
    /// <summary>
    /// True only while SendLoginLink is being awaited; it drives the Resend button's Loading
    /// parameter.
    /// </summary>
    private bool _sendingLink;
    /// <summary>
    /// Set after the first completed resend and never cleared, so the Resend button stays disabled
    /// for the life of this instance whatever the result was.
    /// </summary>
    private bool _resentLink;

    [Parameter] public string Email { get; set; }
    [Parameter] public string Message { get; set; }

    [Parameter] public bool ResendGoesToSentPage { get; set; }

    private async Task ResendLink()
    {
        // With a null, empty or whitespace email there is nothing to send, so the click does
        // nothing and neither flag changes.
        if (string.IsNullOrWhiteSpace(Email)) return;

        _sendingLink = true;

        // The handler runs as an EventCallback, so Blazor re-renders when this await yields; that
        // re-render is what shows the Loading state with _sendingLink set to true.
        var sendLink = await AuthenticationService.SendLoginLink(Email, new[] { ContactMethod.Email });

        _sendingLink = false;
        _resentLink = true;

        // Navigation happens only when the returned Content is true and the parent set
        // ResendGoesToSentPage; otherwise the view stays where it is with Resend disabled.
        if (sendLink.Content && ResendGoesToSentPage)
            NavigationManager.NavigateTo(PageUrls.LoginLinkSent(Email));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column align-center gap-3 full-width");

        builder.OpenComponent<BrirobexText>(2);
        builder.AddComponentParameter(3, "Weight", FontWeight.Regular);
        builder.AddComponentParameter(4, "Color", FontColor.GreyDark);
        builder.AddComponentParameter(5, "Class", "text-center");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, Message)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(8);
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendLink));
        builder.AddComponentParameter(10, "FullWidth", true);
        builder.AddComponentParameter(11, "Size", ButtonSize.Lg);
        builder.AddComponentParameter(12, "Loading", _sendingLink);
        builder.AddComponentParameter(13, "Disabled", _resentLink);
        builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, Resource.Resend)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(16);
        // Passes null as the first argument and the current Email into the password login URL.
        builder.AddComponentParameter(17, "Href", PageUrls.Login(null, Email));
        builder.AddComponentParameter(18, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(19, "FullWidth", true);
        builder.AddComponentParameter(20, "Size", ButtonSize.Lg);
        builder.AddComponentParameter(21, "ChildContent", (RenderFragment)(content => content.AddContent(22, Resource.UsePassword)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    [Inject] NavigationManager NavigationManager { get; set; }
    [Inject] IAuthenticationService AuthenticationService { get; set; }
}
