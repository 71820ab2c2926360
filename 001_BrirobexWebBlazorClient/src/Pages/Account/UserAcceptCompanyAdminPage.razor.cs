/*
 * Handles a link that carries a membership id and an auth code in its query string, asking
 * UserService on initialisation to accept a company-admin role. A nonzero result is used as the
 * company id and sends the user to that company's member list. The page itself renders only its
 * title.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Account;

[Layout(typeof(EmptyLayout))]
[Route("/UserAcceptOrganisationAdmin")]
public class UserAcceptCompanyAdminPage : ComponentBase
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
        builder.AddAttribute(1, "Title", Resource.Accept);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var result = await UserService.AcceptCompanyAdmin(CompanyMembershipId, AuthCode);
        // Zero means no navigation, so the user stays on the title-only page.
        if (result != 0)
        {
            NavManager.NavigateTo($"/Company/{result}/Members");
        }
    }
}
