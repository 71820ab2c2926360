/*
 * Code-behind for a company wizard that tracks which screen is shown and routes its completion
 * events. OnParametersSet jumps once to the claim screen when PreCompanyId is supplied, and
 * ChangeScreen swaps screens while carrying the find screen's search text across. The join, create
 * and claim handlers first report a CompanyAddedResult through WizardCompleted; claim reports only
 * for a non-null company. Then, when ContinueSetup is true, they record the outcome on the shared
 * account setup flow service and let it pick the next URL; otherwise they navigate to a fixed
 * page.
 */
using System.Web;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Services;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Brirobex.WebBlazor.Components.Constants;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class AddCompanyWizard
{
    /// <summary>
    /// The alias members share underlying values with the first three, so a stored value cannot
    /// tell which name was used, and ToString on such a value may return either name.
    /// </summary>
    public enum CompanyWizardCompletedState
    {
        CreatedCompany,
        RequestedToJoinCompany,
        ClaimedCompany,
        // The names the onboarding tracking reads for the states above.
        NonHeadOfficeClaim = ClaimedCompany,
        ManualCreation = CreatedCompany,
        FindCompany = RequestedToJoinCompany
    }

    private enum AddCompanyWizardScreen
    {
        FindCompany,
        CreateCompany,
        ClaimCompany,
        RequestSent,
        CompanyCreated
    }
    
    private AddCompanyWizardScreen _currentScreen = AddCompanyWizardScreen.FindCompany;
    
    private FindCompanyScreen _findCompanyScreen;
    private string _searchText;
    /// <summary>
    /// OnParametersSet runs on every parameter update; without this flag, each parent re-render
    /// would push the user back to the claim screen.
    /// </summary>
    private bool _initialNavigateComplete;

    [Parameter]
    public EventCallback<CompanyAddedResult> WizardCompleted { get; set; }
    
    [Parameter]
    public bool? ContinueSetup { get; set; }
    
    [Parameter]
    public long? CompanyId { get; set; }
    
    [Parameter] 
    public long? PreCompanyId { get; set; }
    
    [Parameter]
    public bool ClaimAll { get; set; }
    
    [Inject]
    private NavigationManager NavManager { get; set; }
    
    [Inject]
    private IAccountSetupFlowService AccountSetupFlowService { get; set; }
    
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        if (PreCompanyId.HasValue &&
            !_initialNavigateComplete)
        {
            ChangeScreen(AddCompanyWizardScreen.ClaimCompany);

            _initialNavigateComplete = true;
        }
    }

    /// <summary>
    /// A ChangeScreen call is the only place in the shown code that sets the current screen.
    /// </summary>
    private void ChangeScreen(AddCompanyWizardScreen newScreen)
    {
        // Transfer the search text so if the user goes back we keep
        // our find company search text
        _searchText = _findCompanyScreen?.SearchText;
        
        _currentScreen = newScreen;
        // Not awaited; the render is queued on the component's dispatcher, so this also works when
        // it is called from a callback outside the render context.
        InvokeAsync(StateHasChanged);
    }

    private async Task AcceptedPendingCompanyInvite()
    {
        // A null ContinueSetup counts as false.
        if (ContinueSetup.HasValue &&
            ContinueSetup.Value)
        {
            await AccountSetupFlowService.NavigateToNextUrl();
        }
    }
    
    /// <summary>
    /// WizardCompleted is awaited before any navigation, so the parent's handler finishes before
    /// the page changes.
    /// </summary>
    async Task RequestedToJoinCompany(CompanyNameDto requestedCompany)
    {
        await WizardCompleted.InvokeAsync(new CompanyAddedResult(CompanyWizardCompletedState.RequestedToJoinCompany));
        
        if (ContinueSetup.HasValue &&
            ContinueSetup.Value)
        {
            AccountSetupFlowService.WaitingToJoinCompanyName = requestedCompany.Name;
            AccountSetupFlowService.InvitedToCompanyId = requestedCompany.Id;

            await AccountSetupFlowService.NavigateToNextUrl();
        }
        else
        {
            // The company name is path-encoded before it is formatted into the URL template, so a
            // name with a space yields %20 in the URL.
            NavManager.NavigateTo(string.Format(PageUrls.OsiInviteSetupFinishedAndRequestedToJoin, HttpUtility.UrlPathEncode(requestedCompany.Name)), false, false);
        }
    }
    
    async Task CompanyCreated(CreatedCompany newCompany)
    {
        await WizardCompleted.InvokeAsync(new CompanyAddedResult(CompanyWizardCompletedState.CreatedCompany, newCompany.Type));
        
        if (ContinueSetup.HasValue &&
            ContinueSetup.Value)
        {
            AccountSetupFlowService.CreatedCompany = true;
            AccountSetupFlowService.InvitedToCompanyId = newCompany.Id;

            await AccountSetupFlowService.NavigateToNextUrl();
        }
        else
        {
            NavManager.NavigateTo(string.Format("settings?InternalTabRoute=Company"), false, false);
        }
    }
    
    async Task CompanyClaimed(CreatedCompany claimedCompany)
    {
        // A null company means no claim was made, so nothing is reported, the flow service records
        // no created company, and the user is sent home.
        if (claimedCompany != null)
        {
            await WizardCompleted.InvokeAsync(new CompanyAddedResult(CompanyWizardCompletedState.ClaimedCompany));
        }
        
        if (ContinueSetup.HasValue &&
            ContinueSetup.Value)
        {
            AccountSetupFlowService.CreatedCompany = claimedCompany != null;

            await AccountSetupFlowService.NavigateToNextUrl();
        }
        else
        {
            if (claimedCompany != null)
            {
                NavManager.NavigateTo(String.Format("settings?InternalTabRoute=Company"), false, false);
            }
            else
            {
                NavManager.NavigateToHome();
            }
        }
    }
}
