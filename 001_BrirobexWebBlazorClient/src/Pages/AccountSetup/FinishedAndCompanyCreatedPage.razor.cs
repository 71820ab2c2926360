/*
 * Shows the last account-setup screen after a company has been created. It renders a page title
 * and a CompanyCreatedScreen inside the register-layout content div, and passes on the company id
 * taken from the route. On initialization it sets the injected registration state's CompletedStep
 * to Completed, which marks the shared setup flow as done.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Companies.Wizard;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/Setup/Finished/CompanyCreated/{CompanyId:long}/")]
public class FinishedAndCompanyCreatedPage : ComponentBase
{
    [Inject] 
    private IRegistrationState RegistrationState { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Done);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "register-layout-content");
        builder.OpenComponent<CompanyCreatedScreen>(4);
        builder.AddComponentParameter(5, "CompanyId", CompanyId);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override Task OnInitializedAsync()
    {
        RegistrationState.CompletedStep = AccountSetupCompletedStep.Completed;

        return base.OnInitializedAsync();
    }
}
