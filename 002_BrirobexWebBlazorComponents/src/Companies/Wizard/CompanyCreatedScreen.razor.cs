/*
 * Code-behind for the screen shown after a company is created, holding the new company's id and
 * sending the user onward to that company's members page.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Companies;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class CompanyCreatedScreen
{
    [Parameter] public long CompanyId { get; set; }

    [Inject]
    private NavigationManager _navManager { get; set; }

    [Inject]
    private IAccountSetupFlowService AccountSetupFlowService { get; set; }

    /// <summary>
    /// The relative URL resolves against the app's base URI; for example, CompanyId 42 navigates to
    /// companies/42/members.
    /// </summary>
    private void GoHome() => _navManager.NavigateTo($"companies/{CompanyId}/members");
}
