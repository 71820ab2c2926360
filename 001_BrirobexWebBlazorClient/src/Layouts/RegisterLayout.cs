using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Client.Layouts;

public partial class RegisterLayout : LayoutComponentBase
{
    /// <summary>
    /// Gets the injected <see cref="IAccountSetupFlowService"/> instance.
    /// </summary>
    [Inject]
    private IAccountSetupFlowService AccountSetupFlowService { get; set; }
    
    /// <summary>
    /// Holds the completed step and referral that decide which progress bar is shown and which
    /// steps are marked done.
    /// </summary>
    [Inject]
    private IRegistrationState RegistrationState { get; set; }
    
    /// <summary>
    /// Tells whether all registration steps were completed.
    /// </summary>
    internal bool IsFinished { get; set; }
    
    /// <summary>
    /// Tells whether the account registration step is completed.
    /// </summary>
    private bool DoneAccount => RegistrationState.CompletedStep >= AccountSetupCompletedStep.Account;

    /// <summary>
    /// Tells whether the company registration step is completed.
    /// </summary>
    private bool DoneCompany => RegistrationState.CompletedStep >= AccountSetupCompletedStep.Company;

    /// <summary>
    /// Tells whether the property registration step is completed.
    /// </summary>
    private bool DoneProperty => RegistrationState.CompletedStep >= AccountSetupCompletedStep.Property;

    /// <summary>
    /// Tells whether the biosecurity recording registration step is completed.
    /// </summary>
    private bool DoneRecording => RegistrationState.CompletedStep >= AccountSetupCompletedStep.BiosecurityRecording;

    /// <summary>
    /// Tells whether the user will be taken to the biosecurity recording step.
    /// </summary>
    private bool _willGoToBiosecurityRecording;
    
    protected override async Task OnInitializedAsync()
    {
        // Let the base initialization finish before querying the setup flow.
        await base.OnInitializedAsync();

        // Only the suggested-properties flow asks whether recording follows; otherwise the flag
        // stays false and that flow shows no progress bar.
        if (AccountSetupFlowService.IsFromSuggestedPropertiesBanner)
        {
            _willGoToBiosecurityRecording =
            await AccountSetupFlowService.WillGoToBiosecurityRecording();
        }
    }
    
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            // Re-render once after the first render so the progress bar reflects IsFinished, which
            // the page inside the layout can set through the cascaded layout instance after the
            // layout has rendered.
            InvokeAsync(StateHasChanged);
        }
    }
}
