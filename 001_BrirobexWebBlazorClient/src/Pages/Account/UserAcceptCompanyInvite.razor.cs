/*
 * Handles an invite link that carries a membership id and an auth code in its query string, using
 * an anonymous layout so it can open without signing in. On initialisation it asks UserService to
 * accept the company invite and, if that succeeds, sends the browser to a fixed external page.
 * Only a page title is rendered.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Account;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/UserAcceptOrganisationInvite")]
public class UserAcceptCompanyInvite : ComponentBase
{
    [Parameter]
    [SupplyParameterFromQuery(Name = "orgMembershipId")]
    public long CompanyMembershipId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "authCode")]
    public string AuthCode { get; set; }
    
    [Inject]
    private NavigationManager NavManager { get; set; }

    [Inject]
    private IUserService UserService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddAttribute(1, "Title", Resource.Invite);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var result = await UserService.AcceptCompanyInvite(CompanyMembershipId, AuthCode);
        // On false the user stays on this title-only page with no message.
        if (result)
        {
            NavManager.NavigateTo($"https://info.example/neworgmember");
        }
    }
}
