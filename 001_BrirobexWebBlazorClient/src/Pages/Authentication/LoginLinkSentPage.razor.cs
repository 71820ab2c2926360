#if INCLUDEPORTAL
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(LoginLayout))]
[Route("/login/link/sent")]
public class LoginLinkSentPage : ComponentBase
{
    [Parameter]
    [SupplyParameterFromQuery(Name = "email")]
    public string? Email { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.EmailSent);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");

        builder.OpenComponent<LoginLayoutHeading>(3);
        builder.AddComponentParameter(4, "Heading", Resource.EmailSent);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n");

        builder.OpenComponent<LoginLinkResultView>(6);
        builder.AddComponentParameter(7, "Email", Email);
        builder.AddComponentParameter(8, "Message", Resource.NoEmailTryResendOrUsePassword);
        builder.CloseComponent();
    }
}
#endif
