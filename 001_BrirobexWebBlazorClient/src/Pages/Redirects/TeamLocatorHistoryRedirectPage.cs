using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

/// <summary>
/// This route has no id segment, so CompanyId is always 0 here and the company check never runs.
/// </summary>
[Route("/Team/LocatorHistory")]
public class TeamLocatorHistoryRedirectPage: ComponentBase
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
        NavManager.NavigateTo(PageUrls.Community.InternalTeamLocatorHistory, false);
    }
}
