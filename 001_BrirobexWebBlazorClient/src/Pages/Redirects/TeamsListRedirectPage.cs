using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

/// <summary>
/// Switches to the company in the address if needed, then opens the internal teams list.
/// </summary>
[Route("/companies/{CompanyId:long}/teams")]
public class TeamsListRedirectPage: ComponentBase
{
    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;
    
    [Parameter]
    public long CompanyId { get; set; }
        
    protected override async Task OnInitializedAsync()
    {
        //if user company changes to non-null value, the page will reload so no need to check lgu!
        if (CompanyId > 0) await UserService.EnsureLoggedInUserActiveCompanyMatches(CompanyId);                            
        NavManager.NavigateTo(PageUrls.Community.InternalTeams, false);
    }
}
