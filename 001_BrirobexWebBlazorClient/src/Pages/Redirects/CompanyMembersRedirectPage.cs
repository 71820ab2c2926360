using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

/// <summary>
/// Legacy member addresses. The organisation route has no id, so CompanyId stays 0 and the company
/// switch is skipped.
/// </summary>
[Route("/companies/{CompanyId:long}/members")]
[Route("/Company/{CompanyId:long}/Members")]
[Route("/Organisation/Members")]
public class CompanyMembersRedirectPage: ComponentBase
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
        NavManager.NavigateTo(PageUrls.Community.InternalUsers, false);
    }
}
