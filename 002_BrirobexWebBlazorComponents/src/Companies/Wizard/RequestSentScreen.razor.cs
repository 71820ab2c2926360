/*
 * Confirms that a join request was sent and provides a way home. It loads the user's admin flag
 * and active company once, when the component initializes. GoHome then sends admins to that
 * company's members page and everyone else to the dashboard.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class RequestSentScreen
{
    [Parameter]
    public string CompanyName { get; set; } = null!;

    private long CompanyId { get; set; }
    private bool IsCompanyAdmin { get; set; }

    [Inject] private NavigationManager NavManager { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private IAccountSetupFlowService AccountSetupFlowService { get; set; } = null!;

    protected async override Task OnInitializedAsync()
    {
        var user = await UserService.GetLoggedInUserAsync();
        IsCompanyAdmin = user.IsCompanyAdmin;
        var companyId = user.ActiveCompanyId;
        // With no active company, CompanyId keeps its default of 0, so an admin would be sent to
        // companies/0/members.
        if(companyId != null)
            CompanyId = companyId.Value;

    }

    private void GoHome()
    {
        if(IsCompanyAdmin)
            NavManager.NavigateTo($"companies/{CompanyId}/members");
        else
            NavManager.NavigateTo($"dashboard");
    }
}
