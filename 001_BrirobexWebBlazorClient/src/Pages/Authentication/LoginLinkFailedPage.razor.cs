/*
 * Shows the page for a failed or expired login link, using the same resource for the title and the
 * heading, and hands the email from the query string to LoginLinkResultView together with a retry
 * message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(LoginLayout))]
[Route("/login/link/failed")]
public class LoginLinkFailedPage : ComponentBase
{
    /// <summary>
    /// Bound from the "email" query string value. It is null when that value is absent and is
    /// passed on as is.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "email")]
    public string Email { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.LinkExpiredOrFailed);
        builder.CloseComponent();

        builder.OpenComponent<LoginLayoutHeading>(2);
        builder.AddComponentParameter(3, "Heading", Resource.LinkExpiredOrFailed);
        builder.CloseComponent();

        builder.OpenComponent<LoginLinkResultView>(4);
        builder.AddComponentParameter(5, "Email", Email);
        builder.AddComponentParameter(6, "Message", Resource.TrySendingTheLinkAgainOrUsePassword);
        // This page passes true so the result view's resend action goes to the sent page.
        builder.AddComponentParameter(7, "ResendGoesToSentPage", true);
        builder.CloseComponent();
    }
}
