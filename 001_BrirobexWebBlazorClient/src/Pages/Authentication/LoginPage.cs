/*
 * Renders a two-step sign-in page: the user first enters an email, then a password, with single
 * sign-on buttons and an emailed login link as alternatives. The private State value drives every
 * branch of the render methods; OnSubmit moves it from EnterEmail to EnterPassword and, once
 * there, calls Login. BuildRenderTree hands BuildFields and BuildFooter to BasicForm as fragments,
 * so all three read the same _model, state and error lists. On initialization the page sanitizes
 * the return URL, redirects a user who is already signed in, and handles any single sign-on
 * result; after the first render an email query value skips straight to the password step.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Account;
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Authentication;
using Portable.Dtos.Logon;
using static Brirobex.WebBlazor.Components.Constants.PageUrls;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(LoginLayout))]
[Route("/login")]
public class LoginPage : ComponentBase
{
    [Inject]
    private ISsoResponseParserService SsoResponseParserService { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    /// <summary>
    /// Raw and possibly escaped target for after sign-in; it is never navigated to directly, only
    /// after UnescapeAndSanitizeUrl turns it into _returnPath.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "returnUrl")]
    public string ReturnUrl { get; set; }

    /// <summary>
    /// When set, OnAfterRenderAsync copies it into the form and opens the password step.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "email")]
    public string Email { get; set; }

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Holds the email, password, remember-me and reCAPTCHA values; the inputs write to it through
    /// ValueChanged callbacks, and Login sends the whole object.
    /// </summary>
    private readonly LoginRequestDto _model = new();
    /// <summary>
    /// Captured by the email input so SendMagicLink can validate just that field without submitting
    /// the form.
    /// </summary>
    private BrirobexInput<string> _emailFieldRef;
    /// <summary>
    /// Each ErrorList reads its own list, so a failure on one channel does not show under another;
    /// ClearErrors empties all three at the start of each attempt.
    /// </summary>
    private readonly List<ErrorCode> _loginSsoErrors = new();
    private readonly List<ErrorCode> _loginPasswordErrors = new();
    private readonly List<ErrorCode> _loginLinkErrors = new();
    /// <summary>
    /// Falls back to the site root when no returnUrl is given.
    /// </summary>
    private string _returnPath = "/";
    /// <summary>
    /// Only assigned once the password step renders the Recaptcha, so it is null before then.
    /// </summary>
    private Recaptcha _recaptchaRef;
    private string _recaptchaResponse;
    /// <summary>
    /// Set when the server reports that a reCAPTCHA is needed; nothing here sets it back to false,
    /// so later attempts keep attaching the response.
    /// </summary>
    private bool _recaptchaRequired;
    /// <summary>
    /// These flags feed the Loading parameter of the submit and link buttons while a request is
    /// awaited.
    /// </summary>
    private bool _loggingIn;
    private bool _sendingLoginLink;
    /// <summary>
    /// Starts at EnterEmail; only OnSubmit and OnAfterRenderAsync change it, and only to
    /// EnterPassword.
    /// </summary>
    private State _currentState = State.EnterEmail;

    /// <summary>
    /// The integer arguments are fixed sequence numbers that the renderer uses to match frames
    /// between renders. They must stay constant at each call site and may leave gaps, so
    /// renumbering can make the diff mismatch elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.WelcomeBack);
        builder.CloseComponent();

        builder.OpenComponent<LoginLayoutHeading>(3);
        builder.AddComponentParameter(4, "Heading", Resource.WelcomeBack);
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(6);
        // OnSubmit runs only after the form's validators pass, so the email step cannot advance
        // with an address that fails the email validator.
        builder.AddComponentParameter(7, "OnValidSubmit", EventCallback.Factory.Create(this, OnSubmit));
        builder.AddComponentParameter(8, "Style", "width: 100%;");
        builder.AddComponentParameter(9, "Fields", (RenderFragment)BuildFields);
        builder.AddComponentParameter(37, "Footer", (RenderFragment)BuildFooter);
        builder.CloseComponent();

        builder.OpenComponent<OrDivider>(80);
        builder.CloseComponent();

        // The single sign-on buttons and their error list appear only in the email step.
        if (_currentState == State.EnterEmail)
        {
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "d-flex flex-column gap-4 w100");

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "d-flex flex-row justify-center");
            builder.OpenComponent<BrirobexText>(85);
            builder.AddComponentParameter(86, "Color", (FontColor?)FontColor.TextPrimary);
            builder.AddComponentParameter(87, "ChildContent", (RenderFragment)(content => content.AddContent(88, Resource.SignInWith)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "d-flex flex-row gap-4 justify-center");
            builder.OpenComponent<GoogleSignInButton>(92);
            builder.CloseComponent();
            builder.OpenComponent<AppleSignInButton>(94);
            builder.CloseComponent();
            builder.OpenComponent<MicrosoftSignInButton>(96);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "text-center");
            builder.OpenComponent<ErrorList>(100);
            builder.AddComponentParameter(101, "ErrorCodes", (IEnumerable<ErrorCode>)_loginSsoErrors);
            // Supplies display text for SsoLoginFailed only.
            builder.AddComponentParameter(102, "ErrorCodeToString", new Dictionary<ErrorCode, string>
            {
                { ErrorCode.SsoLoginFailed, Resource.ErrorLoggingInTryEnteringYourEmail },
            });
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        // The password step replaces the sign-on buttons with the emailed login link option.
        if (_currentState == State.EnterPassword)
        {
            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "d-flex flex-column gap-4");

            builder.OpenComponent<ErrorList>(105);
            builder.AddComponentParameter(106, "ErrorCodes", (IEnumerable<ErrorCode>)_loginLinkErrors);
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(108);
            // Calls SendMagicLink, which validates only the email field before requesting the
            // link.
            builder.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SendMagicLink));
            builder.AddComponentParameter(110, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(111, "FullWidth", true);
            builder.AddComponentParameter(112, "Size", ButtonSize.Large);
            builder.AddComponentParameter(113, "Loading", _sendingLoginLink);
            builder.AddComponentParameter(114, "ChildContent", (RenderFragment)(content => content.AddContent(115, Resource.EmailMeALink)));
            builder.CloseComponent();

            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "d-flex flex-column gap-1 text-center");
            builder.OpenComponent<BrirobexText>(119);
            builder.AddComponentParameter(120, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(121, "Color", (FontColor?)FontColor.TextSecondary);
            builder.AddComponentParameter(122, "ChildContent", (RenderFragment)(content => content.AddContent(123, Resource.DontWantToRememberPassword)));
            builder.CloseComponent();
            builder.OpenComponent<BrirobexText>(125);
            builder.AddComponentParameter(126, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(127, "Color", (FontColor?)FontColor.TextSecondary);
            builder.AddComponentParameter(128, "ChildContent", (RenderFragment)(content => content.AddContent(129, Resource.GetMagicLinkDescription)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    /// <summary>
    /// The email input renders in both steps, so the address stays editable and bound to
    /// _model.Email. The password input is added only in the password step.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexInput<string>>(10);
        builder.AddComponentParameter(11, "Label", Resource.Email);
        builder.AddComponentParameter(12, "Placeholder", Resource.YourEmailAddress);
        builder.AddComponentParameter(13, "Validation", CommonValidators.Email());
        builder.AddComponentParameter(14, "InputType", MudBlazor.InputType.Email);
        builder.AddComponentParameter(15, "AutoFocus", true);
        builder.AddComponentParameter(16, "OnlyValidateIfDirty", true);
        builder.AddComponentParameter(17, "aria-label", Resource.Email);
        builder.AddComponentParameter(18, "Value", _model.Email);
        builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Email = value));
        builder.AddComponentReferenceCapture(20, reference => _emailFieldRef = (BrirobexInput<string>)reference);
        builder.CloseComponent();

        if (_currentState == State.EnterPassword)
        {
            builder.OpenComponent<BrirobexInput<string>>(21);
            builder.AddComponentParameter(22, "Label", Resource.Password);
            builder.AddComponentParameter(23, "Placeholder", Resource.YourPassword);
            builder.AddComponentParameter(24, "Validation", CommonValidators.Required(null));
            builder.AddComponentParameter(25, "InputType", MudBlazor.InputType.Password);
            builder.AddComponentParameter(26, "AutoFocus", true);
            builder.AddComponentParameter(27, "OnlyValidateIfDirty", true);
            builder.AddComponentParameter(28, "aria-label", Resource.Password);
            builder.AddComponentParameter(29, "Value", _model.Password);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Password = value));
            builder.CloseComponent();
        }

        // A hidden password InputText bound to _model.Password is rendered in every state, so the
        // form always contains a password field tied to the model. ValueExpression is passed
        // because InputText identifies its bound field from that expression.
        builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(31);
        builder.AddComponentParameter(32, "type", "password");
        builder.AddComponentParameter(33, "hidden", true);
        builder.AddComponentParameter(34, "Value", _model.Password);
        builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Password = value));
        builder.AddComponentParameter(36, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => _model.Password));
        builder.CloseComponent();
    }

    /// <summary>
    /// Remember-me, the reset link and the Recaptcha appear only in the password step; the password
    /// error list and the submit button appear in both steps.
    /// </summary>
    private void BuildFooter(RenderTreeBuilder builder)
    {
        if (_currentState == State.EnterPassword)
        {
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "d-flex justify-space-between align-center");
            builder.OpenComponent<BrirobexCheckbox>(40);
            builder.AddComponentParameter(41, "Label", Resource.RememberMe);
            builder.AddComponentParameter(42, "aria-label", Resource.RememberMe);
            builder.AddComponentParameter(43, "Checked", _model.RememberMe);
            builder.AddComponentParameter(44, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => _model.RememberMe = value));
            builder.CloseComponent();
            builder.OpenElement(46, "a");
            builder.AddAttribute(47, "href", ForgotPassword());
            builder.AddAttribute(48, "class", "link");
            builder.AddAttribute(49, "style", "font-size: var(--font-size-text-sm);");
            builder.AddAttribute(50, "aria-label", Resource.ResetPassword);
            builder.AddContent(51, Resource.ForgotPasswordQ);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<Recaptcha>(53);
            // Required follows _recaptchaRequired, which Login sets when the server asks for a
            // challenge; the captured response is stored in _recaptchaResponse.
            builder.AddComponentParameter(54, "Required", _recaptchaRequired);
            builder.AddComponentParameter(55, "Response", _recaptchaResponse);
            builder.AddComponentParameter(56, "ResponseChanged", EventCallback.Factory.Create<string>(this, value => _recaptchaResponse = value));
            builder.AddComponentReferenceCapture(57, reference => _recaptchaRef = (Recaptcha)reference);
            builder.CloseComponent();
        }

        builder.OpenComponent<ErrorList>(58);
        builder.AddComponentParameter(59, "ErrorCodes", (IEnumerable<ErrorCode>)_loginPasswordErrors);
        builder.CloseComponent();

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "d-flex flex-column gap-4");

        builder.OpenComponent<SubmitButton>(63);
        builder.AddComponentParameter(64, "Loading", _loggingIn);
        // The same submit either advances the step or signs in, so the label reads Continue in the
        // email step and the login label in the password step.
        builder.AddComponentParameter(65, "ChildContent", (RenderFragment)(content =>
            content.AddContent(66, _currentState == State.EnterEmail ? Resource.Continue : Resource.LoginNoun)));
        builder.CloseComponent();

        if (_currentState == State.EnterEmail)
        {
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "d-flex justify-center align-center gap-2");
            builder.OpenComponent<BrirobexText>(69);
            builder.AddComponentParameter(70, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(71, "Color", (FontColor?)FontColor.TextSecondary);
            builder.AddComponentParameter(72, "UseMarkupStyling", true);
            builder.AddComponentParameter(73, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(74, Resource.DontHaveAnAccount);
                content.OpenElement(76, "a");
                content.AddAttribute(77, "href", Register());
                content.AddContent(78, Resource.SignUp);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// _returnPath is sanitized before the signed-in check, so a signed-in user is redirected to
    /// the cleaned path; that redirect forces a full reload.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (!string.IsNullOrWhiteSpace(ReturnUrl))
        {
            _returnPath = UnescapeAndSanitizeUrl(ReturnUrl);
        }

        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        var isLoggedIn = authState.User.Identity?.IsAuthenticated ?? false;

        if (isLoggedIn)
        {
            NavigationManager.NavigateTo(_returnPath, true);
        }

        // Runs on every initialization and returns quietly when no single sign-on response is
        // present.
        HandleSsoRedirect();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // This runs after the first render, not during initialization; StateHasChanged then
        // triggers a second render that shows the password field with the email filled in.
        if (firstRender && !string.IsNullOrWhiteSpace(Email))
        {
            _model.Email = Email;
            _currentState = State.EnterPassword;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Unescapes the value, then deletes every character other than letters, digits and - / ? # ! $
    /// &amp; + % =, so dots, colons and spaces are dropped. A leading run of two or more slashes is
    /// collapsed to one. Example: %2F%2Fexample.com%2Fpath unescapes to //example.com/path, loses
    /// the dot to become //examplecom/path, and is returned as /examplecom/path. A value such as
    /// /orders?id=5 passes unchanged.
    /// </summary>
    private static string UnescapeAndSanitizeUrl(string escapedUrl)
    {
        var urlRe = new Regex("[^a-zA-Z0-9\\-\\/\\?\\#\\!\\$\\&\\+\\%\\=]");

        var sanitizedUrl = urlRe.Replace(Uri.UnescapeDataString(escapedUrl), "");

        if (sanitizedUrl.StartsWith("//", StringComparison.Ordinal))
        {
            // TrimStart strips every leading slash before one is added back, so ///a also becomes
            // /a.
            sanitizedUrl = "/" + sanitizedUrl.TrimStart('/');
        }

        return sanitizedUrl;
    }

    /// <summary>
    /// In the email step this only changes state and returns a completed task; the re-render after
    /// the callback shows the password field.
    /// </summary>
    private Task OnSubmit()
    {
        switch (_currentState)
        {
            case State.EnterEmail:
                _currentState = State.EnterPassword;
                break;

            case State.EnterPassword:
                return Login();
        }

        return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// Clears old errors, sends _model to LoginWithPassword, and on failure records the returned
    /// error codes and resets the Recaptcha.
    /// </summary>
    private async Task Login()
    {
        ClearErrors();

        if (_recaptchaRequired)
        {
            // The reCAPTCHA response is attached only after the server has asked for one.
            _model.RecaptchaResponse = _recaptchaResponse;
        }

        // trim whitespace (mostly because of autofill
        _model.Email = _model.Email.Trim();

        // The flag stays true across the await, so the render that happens while waiting shows the
        // submit button as loading.
        _loggingIn = true;
        var response = await AuthenticationService.LoginWithPassword(_model);
        _loggingIn = false;

        if (response.Content?.LoginSucceeded ?? false)
        {
            // On success the page navigates within the app to the sanitized return path without
            // forcing a reload.
            NavigationManager.NavigateTo(_returnPath, false, false);
            return;
        }

        // A failed attempt can ask for reCAPTCHA; the next render then makes the widget required,
        // and the next Login attaches its response.
        if (response.Content?.NeedsRecaptcha ?? false)
        {
            _recaptchaRequired = true;
        }

        _loginPasswordErrors.AddRange(response.ErrorCodes);

        // _recaptchaRef stays null until the password step has rendered the widget; after that the
        // widget is reset on every failed attempt.
        if (_recaptchaRef is not null)
        {
            await _recaptchaRef.Reset();
        }
    }

    /// <summary>
    /// Validates the address through the captured email input instead of the form, then requests a
    /// login link sent by email only.
    /// </summary>
    private async Task SendMagicLink()
    {
        ClearErrors();

        // _emailFieldRef is set from the first render on, because the email input renders in every
        // step.
        if (!await _emailFieldRef.Validate())
        {
            return;
        }

        _sendingLoginLink = true;
        var response = await AuthenticationService.SendLoginLink(
            _model.Email,
            new[] { ContactMethod.EmailAddress });
        _sendingLoginLink = false;

        // Content is a success flag. When it is true the user goes to the link-sent page for that
        // address; otherwise the returned codes appear above the link button.
        if (response.Content)
        {
            NavigationManager.NavigateTo(LoginLinkSent(_model.Email), false, false);
            return;
        }

        _loginLinkErrors.AddRange(response.ErrorCodes);
    }

    private void ClearErrors()
    {
        _loginSsoErrors.Clear();
        _loginPasswordErrors.Clear();
        _loginLinkErrors.Clear();
    }

    /// <summary>
    /// Reads a single sign-on result, if any, from the parser service. A success goes to the home
    /// page, not to _returnPath. Of the failures, only an Error string that parses to
    /// SsoError.ExecutionCanceled adds an error code; any other error, or one that does not parse,
    /// leaves the list empty.
    /// </summary>
    private void HandleSsoRedirect()
    {
        _loginSsoErrors.Clear();

        if (!SsoResponseParserService.TryParseSsoResponse(out WebAuthenticatorResponse webAuthenticatorResponse))
        {
            return;
        }

        if (webAuthenticatorResponse.Success)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        if (Enum.TryParse(webAuthenticatorResponse.Error, out SsoError ssoError) && ssoError == SsoError.ExecutionCanceled)
        {
            _loginSsoErrors.Add(ErrorCode.SsoUserCancelled);
        }
    }

    /// <summary>
    /// These are the two steps of the form; no code here moves from EnterPassword back to
    /// EnterEmail.
    /// </summary>
    private enum State
    {
        EnterEmail,
        EnterPassword,
    }
}
