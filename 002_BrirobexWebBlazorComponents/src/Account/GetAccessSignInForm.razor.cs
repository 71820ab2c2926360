/*
 * Drives the first step of a trial sign-up: it offers three SSO sign-up buttons and an email and
 * password form whose values are written straight into the shared TrialRegistrationState model. On
 * initialization it prepares a JavaScript submit wrapper, then checks whether an SSO response is
 * present. A successful SSO response fills the registration details and follows the same path as a
 * manual submit. That path asks AccountService whether the email is free, and only when it is does
 * it mark the registration as started and navigate to get-access/details. An SSO failure that
 * parses as EmailAlreadyExists shows an error under the SSO buttons instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

using MudBlazor;

using Portable.Dtos.Authentication;

using BriroBex.Portable.Common.Enums;

using Brirobex.WebShared.Enums;

using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;

using Enum = System.Enum;

namespace Brirobex.WebBlazor.Components.Account;

#pragma warning disable 1591
public class GetAccessSignInForm : ComponentBase
#pragma warning restore 1591
{
    [Inject] private ISsoResponseParserService SsoResponseParserService { get; set; }
    [Inject] private IJSRuntime Js { get; set; }
    [Inject] private IAccountService AccountService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    /// <summary>
    /// Holds the registration model that the form binds to: Email, Password and
    /// AgreedToMarketingEmails are read from it and written back to it, rather than kept in local
    /// fields.
    /// </summary>
    [Inject] private ITrialRegistrationState TrialRegistrationState { get; set; }
    [Inject] private IAuthenticationService AuthenticationService { get; set; }

    /// <summary>
    /// Completed with true once the submit wrapper has finished Init; TrySetResult avoids an
    /// exception if completion is attempted a second time.
    /// </summary>
    private readonly TaskCompletionSource<bool> _doneLoading = new();
    private SubmitFormWrapper _submitFormWrapper;
    /// <summary>
    /// Set by IsEmailAvailable when the server reports the address as taken; it drives the error
    /// shown in the form footer.
    /// </summary>
    private bool _emailAlreadyInUse;
    private bool _loading = false;
    /// <summary>
    /// Set by HandleSsoRedirect when the SSO response carries EmailAlreadyExists; it drives the
    /// error shown under the SSO buttons.
    /// </summary>
    private bool _ssoAuthFailedAccountExists;
    /// <summary>
    /// When true, OnSubmit returns at once, skipping the email check and the navigation.
    /// </summary>
    private bool _ignoreFormSubmit;

    [Parameter] public string FormId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4 w100");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-row justify-center");
        builder.OpenComponent<BrirobexText>(4);
        builder.AddComponentParameter(5, "Color", (FontColor?)FontColor.Gray600);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, Resource.SignUpWith)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex flex-row gap-4 justify-center");
        builder.OpenComponent<GoogleGetAccessButton>(11);
        builder.CloseComponent();
        builder.OpenComponent<AppleGetAccessButton>(13);
        builder.CloseComponent();
        builder.OpenComponent<MicrosoftGetAccessButton>(15);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "text-center");
        builder.OpenComponent<ErrorList>(19);
        // An empty string leaves the ErrorList without a message when no SSO error was recorded.
        builder.AddComponentParameter(20, "Error", _ssoAuthFailedAccountExists ? Resource.EmailAlreadyInUse : string.Empty);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenComponent<OrDivider>(22);
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(24);
        builder.AddComponentParameter(25, "Id", FormId);
        builder.AddComponentParameter(26, "OnValidSubmit", EventCallback.Factory.Create(this, OnSubmit));
        builder.AddComponentParameter(27, "Class", "register-layout-trial-form");
        // Fields and Footer are passed as render fragments backed by the methods below, so each
        // render of the form reads the current model values and error flags again.
        builder.AddAttribute(28, "Fields", (RenderFragment)BuildFields);
        builder.AddAttribute(47, "Footer", (RenderFragment)BuildFooter);
        builder.CloseComponent();
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexInput<string>>(29);
        builder.AddComponentParameter(30, "Label", Resource.EmailAddress);
        builder.AddComponentParameter(31, "Placeholder", Resource.YourEmailAddress);
        builder.AddComponentParameter(32, "Required", true);
        builder.AddComponentParameter(33, "Validation", CommonValidators.Email());
        builder.AddComponentParameter(34, "MaxLength", 256);
        builder.AddComponentParameter(35, "InputType", MudBlazor.InputType.Email);
        builder.AddComponentParameter(36, "AutoFocus", true);
        builder.AddComponentParameter(37, "OnlyValidateIfDirty", true);
        // Value comes from the shared model and ValueChanged writes back to it, which gives
        // two-way binding without a local copy; the password field below uses the same pattern.
        builder.AddComponentParameter(38, "Value", TrialRegistrationState.CurrentModel.Email);
        builder.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            TrialRegistrationState.CurrentModel.Email = value;
        }));
        builder.CloseComponent();

        builder.OpenComponent<PasswordField>(41);
        builder.AddComponentParameter(42, "Label", Resource.CreatePassword);
        builder.AddComponentParameter(43, "Placeholder", Resource.CreateYourPassword);
        builder.AddComponentParameter(44, "OnlyValidateIfDirty", true);
        builder.AddComponentParameter(45, "Value", TrialRegistrationState.CurrentModel.Password);
        builder.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            TrialRegistrationState.CurrentModel.Password = value;
        }));
        builder.CloseComponent();
    }

    private void BuildFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorList>(48);
        builder.AddComponentParameter(49, "Error", _emailAlreadyInUse ? Resource.EmailAlreadyInUse : string.Empty);
        builder.CloseComponent();

        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "d-flex flex-column align-center gap-4 mt-2");

        builder.OpenComponent<AgreeToMarketingCheckbox>(53);
        builder.AddComponentParameter(54, "Agreed", TrialRegistrationState.CurrentModel.AgreedToMarketingEmails);
        builder.AddComponentParameter(55, "AgreedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            TrialRegistrationState.CurrentModel.AgreedToMarketingEmails = value;
        }));
        builder.CloseComponent();

        builder.OpenComponent<ContinueAgreesToTermsAndConditionsNotice>(57);
        builder.AddComponentParameter(58, "ButtonText", Resource.Continue);
        builder.AddComponentParameter(59, "Style", "text-align: center; margin-top: 1rem;");
        builder.CloseComponent();

        builder.OpenComponent<SubmitButton>(61);
        builder.AddComponentParameter(62, "Id", "form-submit-button");
        // Reflects _loading, which IsEmailAvailable sets to true before its server call and back
        // to false after it.
        builder.AddComponentParameter(63, "Loading", _loading);
        builder.AddAttribute(64, "ChildContent", (RenderFragment)(content => content.AddContent(65, Resource.Continue)));
        builder.CloseComponent();

        builder.CloseElement();
    }
        
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // The wrapper is created with the JS runtime and must finish Init before _doneLoading is
        // signalled. The SSO redirect is handled last, so any navigation it triggers happens only
        // after the wrapper is ready.
        _submitFormWrapper = new SubmitFormWrapper(Js);

        await _submitFormWrapper.Init();

        _doneLoading.TrySetResult(true);

        await HandleSsoRedirect();
    }

    /// <summary>
    /// Resets both error flags so that a new attempt doesn't show a stale message left over from an
    /// earlier SSO or email check.
    /// </summary>
    private void ClearErrors()
    {
        _emailAlreadyInUse = false;
        _ssoAuthFailedAccountExists = false;
    }

    /// <summary>
    /// Bound to the form's OnValidSubmit; the email check and navigation happen only while
    /// _ignoreFormSubmit is false.
    /// </summary>
    private async Task OnSubmit()
    {
        if (_ignoreFormSubmit)
        {
            return;
        }

        await NavigateIfFormIsValid();
    }

    /// <summary>
    /// Checks only email availability. When the email is free, it sets RegistrationStarted before
    /// navigating to the details step; when the email is taken, it stays on the page and the footer
    /// error shows.
    /// </summary>
    private async Task NavigateIfFormIsValid()
    {
        if (await IsEmailAvailable())
        {
            TrialRegistrationState.RegistrationStarted = true;
                
            NavigationManager.NavigateTo("get-access/details");
        }
    }

    /// <summary>
    /// Clears both error flags, sets _loading, and asks AccountService about the model's current
    /// email; response.Content is taken as the availability flag. For example, when Content is
    /// false, _emailAlreadyInUse becomes true, the footer shows EmailAlreadyInUse, and the caller
    /// does not navigate.
    /// </summary>
    private async Task<bool> IsEmailAvailable()
    {
        ClearErrors();

        _loading = true;
        _emailAlreadyInUse = false;

        var response = await AccountService.IsEmailAvailable(TrialRegistrationState.CurrentModel.Email);

        var isEmailAvailable = response.Content;
            
        _emailAlreadyInUse = !isEmailAvailable;

        _loading = false;

        return isEmailAvailable;
    }
        
    /// <summary>
    /// Runs once, during initialization. A successful response fills the model, and the email check
    /// then decides whether to navigate, so an SSO email that is already registered shows the
    /// footer error. A failed response is parsed into SsoError; strings that don't parse, and
    /// errors other than EmailAlreadyExists, show nothing.
    /// </summary>
    private async Task HandleSsoRedirect()
    {
        ClearErrors();

        if (SsoResponseParserService.TryParseSsoResponse(out WebAuthenticatorResponse webAuthResponse))
        {
            if (webAuthResponse.Success)
            {
                TrialRegistrationState.SetDetailsFromWebAuthenticatorResponse(webAuthResponse);

                await NavigateIfFormIsValid();
            }
            else if (Enum.TryParse<SsoError>(webAuthResponse.Error, out var error))
            {
                if (error == SsoError.EmailAlreadyExists)
                {
                    _ssoAuthFailedAccountExists = true;
                }
            }
        }
    }
}
