/*
 * Runs the account-details step of registration. Each form input reads from and writes back into
 * RegistrationState.CurrentModel, so what the user enters is kept in that shared model rather than
 * in page fields. On load, a logged-in user is sent home, and a visitor who has not started
 * registration is sent back to the register page. On a valid submit, Register builds a RegisterDto
 * from the model and the reCAPTCHA response and calls the account service. On success it refreshes
 * the cached user, resets the setup flow for the new user id and moves on. On failure it shows the
 * error codes and resets the captcha.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Account;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/register/details")]
public class RegisterDetailsPage : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IAccountSetupFlowService AccountSetupFlowService { get; set; }
    [Inject]
    private IRegistrationState RegistrationState { get; set; }
    [Inject]
    private IAccountService AccountService { get; set; }
    [Inject]
    private IUserService UserService { get; set; }

    /// <summary>
    /// Replaced as a whole by the response's error list on a failed submit; no other code assigns
    /// it.
    /// </summary>
    private List<ErrorCode> _errors = [];
    /// <summary>
    /// Filled in by the reference capture during rendering, so it is null until the Recaptcha
    /// component has rendered once.
    /// </summary>
    private Recaptcha? _recaptchaRef;
    /// <summary>
    /// Token passed back by the Recaptcha component through ResponseChanged, and sent as
    /// RecaptchaResponse in the register request.
    /// </summary>
    private string? _recaptchaResponse;
    /// <summary>
    /// Drives the SubmitButton's Loading state. Register sets it to false again only when the
    /// request fails.
    /// </summary>
    private bool _loading;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Register);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "register-layout-content");

        builder.OpenComponent<RegisterLayoutHeader>(4);
        builder.AddComponentParameter(5, "Heading", Resource.CreateAnAccount);
        builder.AddComponentParameter(6, "Subheading", Resource.NextAddYourDetails);
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(7);
        builder.AddComponentParameter(8, "Id", "register-details-form");
        builder.AddComponentParameter(9, "OnValidSubmit", EventCallback.Factory.Create(this, new Func<Task>(Register)));
        builder.AddComponentParameter(10, "EmailForHubspot", RegistrationState.CurrentModel.Email);
        builder.AddComponentParameter(11, "Class", "register-layout-form");
        // Every input is bound by hand. Its value comes from CurrentModel, and its changed
        // callback writes straight back into that same model object.
        builder.AddAttribute(12, "Fields", (RenderFragment)(fields =>
        {
            fields.OpenComponent<BrirobexInput<string>>(13);
            fields.AddComponentParameter(14, "Label", Resource.Name);
            fields.AddComponentParameter(15, "Placeholder", Resource.YourName);
            fields.AddComponentParameter(16, "Required", true);
            fields.AddComponentParameter(17, "Validation", CommonValidators.FullNameWithMaxLength());
            fields.AddComponentParameter(18, "MaxLength", 100);
            fields.AddComponentParameter(19, "AutoFocus", true);
            fields.AddComponentParameter(20, "Value", RegistrationState.CurrentModel.Fullname);
            fields.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                RegistrationState.CurrentModel.Fullname = value;
            }));
            fields.CloseComponent();

            fields.OpenComponent<PhoneInput>(22);
            fields.AddComponentParameter(23, "Label", Resource.PhoneNumber);
            fields.AddComponentParameter(24, "Placeholder", Resource.YourPhoneNumber);
            fields.AddComponentParameter(25, "Required", true);
            fields.AddComponentParameter(26, "Prefix", RegistrationState.CurrentModel.PhonePrefix);
            fields.AddComponentParameter(27, "PrefixChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                RegistrationState.CurrentModel.PhonePrefix = value;
            }));
            fields.AddComponentParameter(28, "Number", RegistrationState.CurrentModel.PhoneNumber);
            fields.AddComponentParameter(29, "NumberChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                RegistrationState.CurrentModel.PhoneNumber = value;
            }));
            fields.CloseComponent();

            fields.OpenComponent<BrirobexSelect<string>>(30);
            fields.AddComponentParameter(31, "Label", Resource.JobTitle);
            fields.AddComponentParameter(32, "Placeholder", Resource.YourJobTitle);
            fields.AddComponentParameter(33, "Required", true);
            fields.AddComponentParameter(34, "Searchable", true);
            // Job-title suggestions come from the local JobsSearchFunc filter, not from a network
            // call.
            fields.AddComponentParameter(35, "GetServerData", (Func<string, Task<List<string>>>)JobsSearchFunc);
            fields.AddComponentParameter(36, "AllowCustomValue", true);
            fields.AddComponentParameter(37, "SelectedItem", RegistrationState.CurrentModel.JobTitle);
            fields.AddComponentParameter(38, "SelectedItemChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                RegistrationState.CurrentModel.JobTitle = value;
            }));
            fields.CloseComponent();

            fields.OpenComponent<AgreeToMarketingCheckbox>(39);
            fields.AddComponentParameter(40, "Agreed", RegistrationState.CurrentModel.AgreedToMarketingEmails);
            fields.AddComponentParameter(41, "AgreedChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                RegistrationState.CurrentModel.AgreedToMarketingEmails = value;
            }));
            fields.CloseComponent();

            fields.OpenComponent<Recaptcha>(42);
            fields.AddComponentParameter(43, "Response", _recaptchaResponse);
            fields.AddComponentParameter(44, "ResponseChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                _recaptchaResponse = value;
            }));
            // Keeps a handle on the rendered Recaptcha so that Register can call Reset on it after
            // a failed attempt.
            fields.AddComponentReferenceCapture(45, reference => _recaptchaRef = (Recaptcha)reference);
            fields.CloseComponent();

            fields.OpenComponent<ContinueAgreesToTermsAndConditionsNotice>(46);
            fields.AddComponentParameter(47, "ButtonText", Resource.Next);
            fields.AddComponentParameter(48, "Style", "text-align: center;");
            fields.CloseComponent();
        }));
        builder.AddAttribute(49, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenComponent<ErrorList>(50);
            footer.AddComponentParameter(51, "ErrorCodes", (IEnumerable<ErrorCode>)_errors);
            footer.CloseComponent();

            footer.OpenComponent<SubmitButton>(52);
            footer.AddComponentParameter(53, "Loading", _loading);
            footer.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(55, Resource.Next);
            }));
            footer.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        
        // The return stops the second redirect below from also running for a logged-in user.
        var loggedInUser = await UserService.GetLoggedInUserAsync();
        if (loggedInUser != null)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        // Guards against opening this page directly, without the earlier registration data held in
        // RegistrationState.
        if (!RegistrationState.RegistrationStarted)
        {
            NavigationManager.NavigateTo(PageUrls.Register());
        }
    }
    
    /// <summary>
    /// Filters JobTitleConstants.JobTitles by a case-insensitive substring match, so "MAN" matches
    /// any title containing "man". A blank or whitespace-only term returns an empty list, so
    /// nothing is suggested until the user types. The result is wrapped in Task.FromResult to fit
    /// the asynchronous delegate type.
    /// </summary>
    private static Task<List<string>> JobsSearchFunc(string searchTerm)
    {
        if (!string.IsNullOrWhiteSpace(searchTerm))
        {
            return Task.FromResult(JobTitleConstants.JobTitles.Where(j => j.Contains(searchTerm, StringComparison.InvariantCultureIgnoreCase)).ToList());
        }

        return Task.FromResult(new List<string>());
    }

    private async Task Register()
    {
        // Set before the awaited request, so the button shows loading for as long as the call is
        // in flight.
        _loading = true;
        var model = RegistrationState.CurrentModel;

        var dto = new RegisterDto
        {
            Email = model.Email.Trim(),
            Password = model.Password,
            FirstName = model.FirstName,
            LastName = model.LastName,
            PhonePrefix = model.PhonePrefix,
            PhoneNumber = model.PhoneNumber,
            JobTitle = model.JobTitle,
            AgreedToMarketingEmails = model.AgreedToMarketingEmails,
            Referral = model.Referral,
            RecaptchaResponse = _recaptchaResponse,
            ProtectedData = model.ProtectedData
        };
        
        var response = await AccountService.Register(dto);
        // All three checks must pass. A response with no error codes but LoginSucceeded false, or
        // a null UserId, takes the failure branch with an empty error list.
        if (response.ErrorCodes.Count <= 0 && response.Content.LoginSucceeded && response.Content.UserId != null)
        {
            // The cached user is refreshed first, then the flow is reset for the new user id. Only
            // after that does NavigateToNextUrl choose where to go.
            await UserService.RefreshCachedUser();
            AccountSetupFlowService.ResetFlow(response.Content.UserId.Value, null, null);
            await AccountSetupFlowService.NavigateToNextUrl();
        }
        else
        {
            _errors = response.ErrorCodes;

            // Clears the widget so the next submit does not reuse the response that was just sent.
            if (_recaptchaRef != null)
            {
                await _recaptchaRef.Reset();
            }
            // Only reset here; on success _loading stays true while the page navigates away.
            _loading = false;
        }
    }
}
