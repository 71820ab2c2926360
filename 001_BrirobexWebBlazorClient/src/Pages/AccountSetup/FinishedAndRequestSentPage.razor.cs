/*
 * Shows the account-setup "request sent" screen, using the company name taken from the route path.
 * It renders the page title, then a RegisterLayoutHeader with no parameters, then
 * RequestSentScreen with that name, all inside the register-layout content div. On initialization
 * it sets the shared registration state's CompletedStep to Completed, as the company-created page
 * does.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Companies.Wizard;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Client.Layouts;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/Setup/Finished/RequestSent/{CompanyName}/")]
public class FinishedAndRequestSentPage : ComponentBase
{
    [Inject] 
    private IRegistrationState RegistrationState { get; set; }

    [Parameter]
    public string CompanyName { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Done);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "register-layout-content");
        builder.OpenComponent<RegisterLayoutHeader>(4);
        builder.CloseComponent();
        builder.OpenComponent<RequestSentScreen>(5);
        builder.AddComponentParameter(6, "CompanyName", CompanyName);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override Task OnInitializedAsync()
    {
        // Set before the base call, so the state counts as completed before the first render.
        RegistrationState.CompletedStep = AccountSetupCompletedStep.Completed;

        return base.OnInitializedAsync();
    }
}
