/*
 * Completes registration for a pre-created user who arrives through a link that carries the user
 * id and an auth code. On load it sends the visitor home if someone is already logged in or the
 * pre-user cannot be fetched. Otherwise it prefills the name and phone and checks for an SSO
 * response. The form has two steps: submitting the password step only switches to the details
 * step, and submitting the details step sends one registration request. A successful SSO response
 * found on load sends the details at once, with its protected data in place of a password.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Account;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Account;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using Portable.Dtos.Account;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(Layouts.RegisterLayout))]
[Route("/register/{PreUserId:long}")]
public class CompletePreUserRegisterPage : ComponentBase
{
    /// <summary>
    /// Form steps in order; the page always starts at SetPassword.
    /// </summary>
    private enum State
    {
        SetPassword,
        ConfirmDetails,
    }

    /// <summary>
    /// The route constraint means only numeric segments reach this page.
    /// </summary>
    [Parameter] public long PreUserId { get; set; }

    /// <summary>
    /// Passed unchanged to the pre-user lookup, the registration call and each SSO button.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "auth")]
    public string? AuthCode { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "company")]
    public long? CompanyId { get; set; }

    /// <summary>
    /// Copied as is into the registration request.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "referralCompany")]
    public long? ReferralCompanyId { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IAccountSetupFlowService AccountSetupFlowService { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private ISsoResponseParserService SsoResponseParserService { get; set; } = null!;

    /// <summary>
    /// A single instance holds the values of both steps, so the password typed in the first step is
    /// still present when the details step submits.
    /// </summary>
    private readonly CompleteAccountModel _model = new();
    private State _currentState = State.SetPassword;
    /// <summary>
    /// Starts true so the inputs, SSO buttons and submit button stay disabled until
    /// OnInitializedAsync finishes.
    /// </summary>
    private bool _loading = true;
    /// <summary>
    /// Codes from a failed password-based registration, shown in the footer; each failure replaces
    /// the list rather than adding to it.
    /// </summary>
    private List<ErrorCode> _errors = new();
    /// <summary>
    /// Localized message shown under the SSO buttons; only HandleSsoRedirect and the SSO failure
    /// branch of OnConfirmDetails set it.
    /// </summary>
    private string? _ssoValidationError;

    /// <summary>
    /// Compares localized text, so it is true only when the message came from
    /// SsoError.AccountAlreadyInUse; it then adds a sign-in link.
    /// </summary>
    private bool SsoAccountAccountAlreadyInUse =>
        _ssoValidationError == SsoError.AccountAlreadyInUse.GetLocalizedDescription();

    /// <summary>
    /// Sequence numbers are fixed literals per call site so the renderer can match elements between
    /// renders; keep them constant when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Register);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "register-layout-content");

        builder.OpenComponent<RegisterLayoutHeader>(4);
        builder.AddComponentParameter(5, "Heading", Resource.CreateAnAccount);
        // The subheading follows the step, so it changes when OnSubmit advances the state.
        builder.AddComponentParameter(6, "Subheading", _currentState == State.SetPassword
            ? Resource.AddYourDetailsForEasyCheckIn
            : Resource.NextAddYourDetails);
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(7);
        // BasicForm invokes OnSubmit only on valid submit, so field validation gates both the step
        // change and the registration call.
        builder.AddComponentParameter(8, "OnValidSubmit", EventCallback.Factory.Create(this, OnSubmit));
        builder.AddComponentParameter(9, "Class", "register-layout-form");
        // Both fragments read page state when invoked, so they reflect _currentState, _errors and
        // _loading on each render.
        builder.AddComponentParameter(10, "Fields", (RenderFragment)RenderFields);
        builder.AddComponentParameter(11, "Footer", (RenderFragment)RenderFooter);
        builder.CloseComponent();

        // The SSO block appears only in the first step; after moving to details it is no longer
        // rendered.
        if (_currentState == State.SetPassword)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "style", "width: 23.5rem;");
            builder.OpenComponent<OrDivider>(14);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex flex-column gap-4 w100");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "d-flex flex-row justify-center");
            builder.OpenComponent<BrirobexText>(19);
            builder.AddComponentParameter(20, "Color", (FontColor?)FontColor.Grey);
            builder.AddComponentParameter(21, "ChildContent",
                (RenderFragment)(content => content.AddContent(0, Resource.SignUpWith)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "d-flex flex-row gap-4 justify-center");

            builder.OpenComponent<GooglePreUserRegisterButton>(24);
            builder.AddComponentParameter(25, "PreUserId", PreUserId);
            builder.AddComponentParameter(26, "AuthCode", AuthCode);
            builder.AddComponentParameter(27, "Disabled", _loading);
            builder.CloseComponent();

            builder.OpenComponent<ApplePreUserRegisterButton>(28);
            builder.AddComponentParameter(29, "PreUserId", PreUserId);
            builder.AddComponentParameter(30, "AuthCode", AuthCode);
            builder.AddComponentParameter(31, "Disabled", _loading);
            builder.CloseComponent();

            builder.OpenComponent<MicrosoftPreUserRegisterButton>(32);
            builder.AddComponentParameter(33, "PreUserId", PreUserId);
            builder.AddComponentParameter(34, "AuthCode", AuthCode);
            builder.AddComponentParameter(35, "Disabled", _loading);
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "d-flex flex-column gap-1 text-center");
            builder.OpenComponent<ErrorList>(38);
            builder.AddComponentParameter(39, "Error", _ssoValidationError);
            builder.CloseComponent();
            builder.CloseElement();

            // Offers a way to sign in when the SSO account already belongs to a user.
            if (SsoAccountAccountAlreadyInUse)
            {
                builder.OpenElement(40, "a");
                builder.AddAttribute(41, "class", "link");
                builder.AddAttribute(42, "href", PageUrls.Login());
                builder.AddContent(43, Resource.SignIn);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// In SetPassword it renders only the password field and returns; otherwise it renders the
    /// name, phone, job title and marketing fields.
    /// </summary>
    private void RenderFields(RenderTreeBuilder builder)
    {
        if (_currentState == State.SetPassword)
        {
            builder.OpenComponent<PasswordField>(0);
            builder.AddComponentParameter(1, "Label", Resource.CreatePassword);
            builder.AddComponentParameter(2, "Placeholder", Resource.CreateYourPassword);
            builder.AddComponentParameter(3, "AutoFocus", true);
            builder.AddComponentParameter(4, "Disabled", _loading);
            // Validation waits until the user edits the field, so the empty, auto-focused field
            // shows no error on first render.
            builder.AddComponentParameter(5, "OnlyValidateIfDirty", true);
            builder.AddComponentParameter(6, "Value", _model.Password);
            builder.AddComponentParameter(7, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => { _model.Password = value; }));
            builder.CloseComponent();

            return;
        }

        builder.OpenComponent<BrirobexInput<string>>(8);
        builder.AddComponentParameter(9, "Label", Resource.Name);
        builder.AddComponentParameter(10, "Placeholder", Resource.YourName);
        builder.AddComponentParameter(11, "Required", true);
        // Required, checked by the shared full-name validator, and capped at 100 characters by
        // MaxLength.
        builder.AddComponentParameter(12, "Validation", CommonValidators.FullNameWithMaxLength());
        builder.AddComponentParameter(13, "AutoFocus", true);
        builder.AddComponentParameter(14, "MaxLength", 100);
        builder.AddComponentParameter(15, "OnlyValidateIfDirty", true);
        builder.AddComponentParameter(16, "Value", _model.Name);
        builder.AddComponentParameter(17, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => { _model.Name = value; }));
        builder.CloseComponent();

        builder.OpenComponent<PhoneInput>(18);
        builder.AddComponentParameter(19, "Label", Resource.PhoneNumber);
        builder.AddComponentParameter(20, "Placeholder", Resource.YourPhoneNumber);
        builder.AddComponentParameter(21, "Required", true);
        builder.AddComponentParameter(22, "Number", _model.PhoneNumber);
        builder.AddComponentParameter(23, "NumberChanged",
            EventCallback.Factory.Create<string>(this, value => { _model.PhoneNumber = value; }));
        builder.AddComponentParameter(24, "Prefix", _model.PhonePrefix);
        builder.AddComponentParameter(25, "PrefixChanged",
            EventCallback.Factory.Create<string>(this, value => { _model.PhonePrefix = value; }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexSelect<string>>(26);
        builder.AddComponentParameter(27, "Label", Resource.JobTitle);
        builder.AddComponentParameter(28, "Placeholder", Resource.YourJobTitle);
        builder.AddComponentParameter(29, "Required", true);
        builder.AddComponentParameter(30, "Searchable", true);
        // Suggestions come from JobSearchFunc; AllowCustomValue lets the user keep a title that is
        // not in the list.
        builder.AddComponentParameter(31, "GetServerData", new Func<string, Task<List<string>>>(JobSearchFunc));
        builder.AddComponentParameter(32, "AllowCustomValue", true);
        builder.AddComponentParameter(33, "SelectedItem", _model.JobTitle);
        builder.AddComponentParameter(34, "SelectedItemChanged",
            EventCallback.Factory.Create<string>(this, value => { _model.JobTitle = value; }));
        builder.CloseComponent();

        builder.OpenComponent<AgreeToMarketingCheckbox>(35);
        builder.AddComponentParameter(36, "Agreed", _model.AgreedToMarketing);
        builder.AddComponentParameter(37, "AgreedChanged",
            EventCallback.Factory.Create<bool>(this, value => { _model.AgreedToMarketing = value; }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the error codes, the submit button and, on the details step, the terms notice.
    /// </summary>
    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorList>(0);
        builder.AddComponentParameter(1, "ErrorCodes", (IEnumerable<ErrorCode>)_errors);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column gap-4");

        builder.OpenComponent<SubmitButton>(4);
        builder.AddComponentParameter(5, "Loading", _loading);
        builder.AddComponentParameter(6, "ChildContent",
            (RenderFragment)(content => content.AddContent(0, Resource.Continue)));
        builder.CloseComponent();

        if (_currentState == State.ConfirmDetails)
        {
            // The notice appears only on the step whose submit sends HasAcceptedTermsAndConditions
            // as true.
            builder.OpenComponent<ContinueAgreesToTermsAndConditionsNotice>(7);
            builder.AddComponentParameter(8, "ButtonText", Resource.Continue);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The order matters: the logged-in check and the pre-user lookup must succeed before the model
    /// is prefilled and any SSO response is acted on.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Uses the cached user if one exists rather than forcing a refresh.
        var user = await UserService.GetLoggedInUserAsync(forceRefresh: false);

        if (user != null)
        {
            // Returns before loading the pre-user, so _loading stays true and the form stays
            // disabled.
            NavigationManager.NavigateToHome();

            Snackbar.Add(Resource.LogOutFirstToUseThisLink, Severity.Normal);

            return;
        }

        // A null result covers a wrong id or auth code alike; both lead home with the same
        // message.
        var preUser = await UserService.GetPreUser(PreUserId, AuthCode);

        if (preUser == null)
        {
            NavigationManager.NavigateToHome();

            Snackbar.Add(Resource.InviteLinkInvalid, Severity.Normal);

            return;
        }

        // A pre-user whose names are "First" and "Last" yields "First Last", which is cleared so
        // the name field starts empty.
        var name = $"{preUser.FirstName} {preUser.LastName}";

        if (name == "First Last")
        {
            name = "";
        }

        _model.Name = name;

        // Splits the stored number into prefix and national part for PhoneInput; FormatPhoneNumber
        // joins them again at submit.
        _model.PhonePrefix = PhoneUtils.GetCountryCodeFromPhoneNumber(preUser.PhoneNumber);
        _model.PhoneNumber = PhoneUtils.GetNationalNumberFromPhoneNumber(preUser.PhoneNumber);

        // The referral is taken from the shared flow service, not from the query.
        _model.Referral = AccountSetupFlowService.Referral;

        // May run the registration and navigate away; _loading is reset only after it returns.
        await HandleSsoRedirect();

        _loading = false;
    }

    /// <summary>
    /// A blank or whitespace term returns an empty list; otherwise it returns every constant title
    /// that contains the term, ignoring case, so "man" also matches "Manager".
    /// </summary>
    private static Task<List<string>> JobSearchFunc(string searchTerm)
    {
        if (!string.IsNullOrWhiteSpace(searchTerm))
        {
            return Task.FromResult(JobTitleConstants.JobTitles.Where(j => j.Contains(searchTerm,
                StringComparison.InvariantCultureIgnoreCase)).ToList());
        }
        else
        {
            return Task.FromResult(new List<string>());
        }
    }

    /// <summary>
    /// Drives the two-step flow; the default branch only covers values outside the enum.
    /// </summary>
    private Task OnSubmit()
    {
        switch (_currentState)
        {
            case State.SetPassword:
                // No server call here; the re-render swaps in the details fields and keeps the
                // entered password.
                _currentState = State.ConfirmDetails;

                return Task.CompletedTask;
            case State.ConfirmDetails:
                return OnConfirmDetails();
            default:
                return Task.CompletedTask;
        }
    }
    
    private async Task OnConfirmDetails()
    {
        // The full name is split here, so the server receives separate first and last names.
        NameUtils.GetFirstAndLastFromFullName(_model.Name, out var firstName, out var lastName);

        // On the SSO path ProtectedData is set and the request carries whatever Password the model
        // holds.
        CompleteRegistrationDto completeRegistrationDto = new()
        {
            FirstName = firstName,
            LastName = lastName,
            Password = _model.Password,
            PhoneNumber = PhoneUtils.FormatPhoneNumber(_model.PhonePrefix, _model.PhoneNumber),
            JobTitle = _model.JobTitle,
            HasAcceptedTermsAndConditions = true,
            Referral = _model.Referral,
            ReferralCompanyId = ReferralCompanyId,
            AcceptedMarketing = _model.AgreedToMarketing,
            ProtectedData = _model.ProtectedData
        };

        // Disables the form during the request; it is cleared before the result is checked, on
        // success and failure alike.
        _loading = true;

        var result = await UserService.CompletePreUserRegistration(PreUserId, AuthCode, completeRegistrationDto);
        
        _loading = false;

        // Success is judged by a returned user id, not by error codes.
        if (result.Content?.UserId != null)
        {
            // The account exists but the session could not start, so the user is sent to log in
            // manually.
            if (!result.Content.LoginSucceeded)
            {
                Log.Logger.Warning("Pre-user {PreUserId} set password but then failed to log on", PreUserId);

                Snackbar.Add(Resource.AutomaticLoginFailed, Severity.Normal);
                NavigationManager.NavigateTo(PageUrls.Login());
            }
            else
            {
                // The user id is stored and the auth code cleared in the flow service before it
                // picks the next page.
                AccountSetupFlowService.UserId = result.Content.UserId;
                AccountSetupFlowService.AuthCode = null;

                await AccountSetupFlowService.NavigateToNextUrl();
            }
        }
        else if (_model.ProtectedData == null)
        {
            // Password-path failures go to the footer list.
            _errors = result.ErrorCodes;
        }
        else
        {
            // SSO-path failures show only the first code under the SSO buttons. Clearing
            // ProtectedData makes the next submit take the password path. On an empty list
            // FirstOrDefault yields the enum's default value.
            _ssoValidationError = result.ErrorCodes
                .FirstOrDefault().GetLocalizedDescription();
            _model.ProtectedData = null;
        }
    }

    /// <summary>
    /// Clears old errors first, so a reload with no SSO response shows a clean form.
    /// </summary>
    private async Task HandleSsoRedirect()
    {
        _errors.Clear();
        _ssoValidationError = null;

        // If no response can be parsed, the page simply waits for manual input.
        if (SsoResponseParserService.TryParseSsoResponse(out var webAuthenticatorResponse))
        {
            if (webAuthenticatorResponse.Success)
            {
                // A successful response skips both form steps and registers immediately with the
                // prefilled details.
                _model.ProtectedData = webAuthenticatorResponse.ProtectedData;
                await OnConfirmDetails();
            }
            else
            {
                // Recognized errors other than AccountAlreadyInUse and UserCancel show nothing;
                // unrecognized error text is reported as ErrorCode.Unknown.
                if (Enum.TryParse(webAuthenticatorResponse.Error, out SsoError error))
                {
                    if (error is SsoError.AccountAlreadyInUse or SsoError.UserCancel)
                    {
                        _ssoValidationError = error.GetLocalizedDescription();
                    }
                }
                else
                {
                    _ssoValidationError = ErrorCode.Unknown.GetLocalizedDescription();
                }
            }
        }
    }
}
