/*
 * A Blazor page that takes an anonymous visitor through the trial detail steps (Info, Role,
 * Industry) inside one form, then registers the account and creates its company. It swaps only the
 * step's fields component, while the step components get no parameters here and the page reads
 * their values from the injected TrialRegistrationState model. Submit validates and calls
 * ProgressToNextState, which either moves a step or, past Industry, runs Continue to register,
 * refresh the cached user, create the company and navigate home. _errors is shared: validation and
 * registration write it, step changes are refused while it is non-empty, and the footer lists it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Companies;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.AccountSetup;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

/// <summary>
/// OnInitializedAsync sends a logged-in user home and sends a visitor who has not started
/// registration back to get-access.
/// </summary>
[Layout(typeof(EmptyAnonymousLayout))]
[Route("/get-access/details")]
public class TrialDetailsPage : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private ITrialRegistrationState TrialRegistrationState { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private ICompanyService CompanyService { get; set; }
    [Inject]
    private IBrowserViewportService BrowserViewportService { get; set; }
    [Inject]
    private IAccountService AccountService { get; set; }

    /// <summary>
    /// Starts at one step's share of the bar; with three enum names this is 1/3, which matches the
    /// Info step.
    /// </summary>
    private double _progress = 1d / Enum.GetNames(typeof(TrialDetailsState)).Length;
    private bool _loading;
    /// <summary>
    /// Written by ValidateCurrentState, Back and Continue, read by ProgressToNextState as a gate
    /// and rendered by ErrorList in the footer.
    /// </summary>
    private List<ErrorCode> _errors = new();
    /// <summary>
    /// Desktop image until OnAfterRenderAsync can query the viewport, which needs a rendered page.
    /// </summary>
    private string _backgroundImage = ImagePath.TrialRegistrationPageBackgroundDesktop.Item1;
    /// <summary>
    /// Changed only by the Set*State methods so heading, subheading and button label stay in step
    /// with it.
    /// </summary>
    private TrialDetailsState _trialDetailsState;
    private string _heading;
    private string _subheading;
    /// <summary>
    /// Company name sent on the last availability check, so an unchanged name skips the server
    /// call.
    /// </summary>
    private string _cachedSubmittedCompanyName;
    /// <summary>
    /// Submit button label: Next for Info and Role, Continue for Industry.
    /// </summary>
    private string _next;

    /// <summary>
    /// Sequence numbers are constant per call site so Blazor's diffing can match nodes across
    /// renders; the same BasicForm persists across steps and only its Fields content changes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.WelcomeToBrirobexRegister);
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "trial-layout");
        builder.AddAttribute(5, "style", "background-image: url('" + _backgroundImage + "')");
        builder.AddAttribute(6, "b-m7zb656ltm");

        builder.OpenElement(7, "section");
        builder.AddAttribute(8, "class", "trial-layout-main");
        builder.AddAttribute(9, "b-m7zb656ltm");

        builder.OpenComponent<ProgressBar>(10);
        builder.AddComponentParameter(11, "Value", _progress);
        builder.CloseComponent();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "trial-layout-content-wrap");
        builder.AddAttribute(15, "b-m7zb656ltm");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "trial-layout-content");
        builder.AddAttribute(18, "b-m7zb656ltm");

        builder.OpenComponent<RegisterLayoutHeader>(19);
        builder.AddComponentParameter(20, "Heading", _heading);
        builder.AddComponentParameter(21, "Subheading", _subheading);
        builder.AddComponentParameter(22, "IsTrial", true);
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(24);
        builder.AddComponentParameter(25, "Id", "trial-details-form");
        builder.AddComponentParameter(26, "OnValidSubmit", EventCallback.Factory.Create(this, Submit));
        builder.AddComponentParameter(27, "EmailForHubspot", TrialRegistrationState.CurrentModel.Email);
        builder.AddComponentParameter(28, "FieldContainerClass", "button-group-field-container");
        builder.AddComponentParameter(29, "Class", "trial-layout-form");
        builder.AddAttribute(30, "Fields", (RenderFragment)(fieldsBuilder =>
        {
            // Picks the fields component for the current step; none of them receives parameters
            // from this page.
            switch (_trialDetailsState)
            {
                case TrialDetailsState.Info:
                    fieldsBuilder.OpenComponent<TrialDetailsInfo>(31);
                    fieldsBuilder.CloseComponent();
                    break;
                case TrialDetailsState.Role:
                    fieldsBuilder.OpenComponent<TrialDetailsRole>(32);
                    fieldsBuilder.CloseComponent();
                    break;
                case TrialDetailsState.Industry:
                    fieldsBuilder.OpenComponent<TrialDetailsIndustry>(33);
                    fieldsBuilder.CloseComponent();
                    break;
            }
        }));
        builder.AddAttribute(34, "Footer", (RenderFragment)(footerBuilder =>
        {
            footerBuilder.OpenComponent<ErrorList>(35);
            footerBuilder.AddComponentParameter(36, "ErrorCodes", (IEnumerable<ErrorCode>)_errors);
            footerBuilder.CloseComponent();

            footerBuilder.OpenElement(38, "div");
            footerBuilder.AddAttribute(39, "class", "trial-navigation-button-group");
            footerBuilder.AddAttribute(40, "b-m7zb656ltm");

            // Back appears only in Role and Industry, because from Info ProgressToNextState(false)
            // has no previous state.
            if (_trialDetailsState is TrialDetailsState.Role or TrialDetailsState.Industry)
            {
                footerBuilder.OpenComponent<BrirobexButton>(41);
                footerBuilder.AddComponentParameter(42, "HtmlButtonType", MudBlazor.ButtonType.Button);
                footerBuilder.AddComponentParameter(43, "FullWidth", true);
                footerBuilder.AddComponentParameter(44, "Size", ButtonSize.Large);
                footerBuilder.AddComponentParameter(45, "Disabled", _loading);
                footerBuilder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
                footerBuilder.AddComponentParameter(47, "Type", Brirobex.WebBlazor.Components.Enums.ButtonType.Secondary);
                footerBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddContent(49, Resource.Back);
                }));
                footerBuilder.CloseComponent();
            }

            // Shows the spinner while _loading is true; its text comes from _next.
            footerBuilder.OpenComponent<SubmitButton>(50);
            footerBuilder.AddComponentParameter(51, "id", "trial-submit");
            footerBuilder.AddComponentParameter(52, "Loading", _loading);
            footerBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.AddContent(54, _next);
            }));
            footerBuilder.CloseComponent();

            footerBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The two redirects return early so the page state is never set up for visitors who are
    /// leaving.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var user = await UserService.GetLoggedInUserAsync();

        if (user is not null)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        if (!TrialRegistrationState.RegistrationStarted)
        {
            NavigationManager.NavigateTo("get-access");
            return;
        }

        // Fills heading, subheading and label before the first render; otherwise they would render
        // as null.
        SetInfoState();
    }

    /// <summary>
    /// Swaps the background by breakpoint once: Xs gets mobile, Sm gets tablet, and every larger
    /// one keeps desktop.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            var currentBreakpoint = await BrowserViewportService.GetCurrentBreakpointAsync();

            _backgroundImage = currentBreakpoint switch
            {
                Breakpoint.Xs => ImagePath
                    .TrialRegistrationPageBackgroundMobile.Item1,
                Breakpoint.Sm => ImagePath.TrialRegistrationPageBackgroundTablet.Item1,
                _ => ImagePath.TrialRegistrationPageBackgroundDesktop.Item1
            };

            // A field changed after rendering does not re-render by itself, so a render is
            // requested explicitly.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// The EventCallback re-renders the page while awaits are pending, so _loading disables Back
    /// and shows the spinner during validation and registration.
    /// </summary>
    private async Task Submit()
    {
        _loading = true;

        await ValidateCurrentState();

        if (_errors.Any() == false)
        {
            await ProgressToNextState();
        }

        _loading = false;
    }

    /// <summary>
    /// Moves one step back without validating.
    /// </summary>
    private async Task Back()
    {
        _loading = true;

        // Cleared first, since ProgressToNextState does nothing while any error is present.
        _errors = new();
        await ProgressToNextState(false);

        _loading = false;
    }

    /// <summary>
    /// Rechecks company availability only when the name differs from the last one checked, so a
    /// repeated submit with the same name keeps the earlier result in _errors.
    /// </summary>
    private async Task ValidateCurrentState()
    {
        if (TrialRegistrationState.CurrentModel.CompanyName != _cachedSubmittedCompanyName)
        {
            _cachedSubmittedCompanyName = TrialRegistrationState.CurrentModel.CompanyName;

            var available = await CompanyService.CheckCompanyAvailable(TrialRegistrationState.CurrentModel.CompanyName, false);

            _errors = available
                ? []
                : [ErrorCode.CompanyNameNotAvailable];
        }

        if (TrialRegistrationState.CurrentModel.RecaptchaResponse.IsNullOrWhitespace() == false)
        {
            _errors = [];
        }
    }

    private async Task ProgressToNextState(bool forward = true)
    {
        // Maps state and direction to the setter to run; null means stay put, except going forward
        // from Industry (or any other state), which calls Continue to register.
        Action nextState = _trialDetailsState switch
        {
            TrialDetailsState.Info => forward ? SetRoleState : null,
            TrialDetailsState.Role => forward ? SetIndustryState : SetInfoState,
            TrialDetailsState.Industry => forward ? null : SetRoleState,
            _ => null
        };

        if (_errors.Any() == false)
        {
            if (nextState is not null)
            {
                nextState();
                // Progress is (state value + 1) over the name count; if Role has value 1 and there
                // are three names, this gives 2/3.
                _progress = ((int)_trialDetailsState + 1d) / Enum.GetNames(typeof(TrialDetailsState)).Length;

                await InvokeAsync(StateHasChanged);
            }
            else if (forward)
            {
                await Continue();
            }
        }
    }

    private void SetInfoState()
    {
        _trialDetailsState = TrialDetailsState.Info;
        _heading = Resource.WelcomeToBrirobexRegister;
        _subheading = Resource.StartSettingUp;
        _next = Resource.Next;
    }

    private void SetRoleState()
    {
        _trialDetailsState = TrialDetailsState.Role;
        _heading = Resource.WhatsYourRole;
        _subheading = Resource.WhatsYourRoleDescription;
        _next = Resource.Next;
    }

    /// <summary>
    /// The Industry step shows no heading or subheading and relabels the button Continue.
    /// </summary>
    private void SetIndustryState()
    {
        _trialDetailsState = TrialDetailsState.Industry;
        _heading = null;
        _subheading = null;
        _next = Resource.Continue;
    }

    /// <summary>
    /// Only a response with no error codes, a successful login and a user id leads to company
    /// creation and navigation home; otherwise nothing beyond the error update happens.
    /// </summary>
    private async Task Continue()
    {
        var response = await AccountService.Register(GetRegisterDto());

        if (response.ErrorCodes.Count == 0 && response.Content.LoginSucceeded)
        {
            if (response.Content.UserId != null)
            {
                await UserService.RefreshCachedUser();

                // Availability is checked again just before creating, and a taken name skips
                // creation but still navigates home.
                var available = await CompanyService.CheckCompanyAvailable(TrialRegistrationState.CurrentModel.CompanyName, false);

                if (available != false)
                {
                    var companyCreateResponse = await CompanyService.CreateCompany(GetCompanyCreateDto());

                    if (companyCreateResponse != null)
                    {
                        await UserService.RefreshCachedUser();
                    }
                }

                NavigationManager.NavigateToHome();
            }
        }

        // Set from the response on every path, so a failed registration's codes appear in the
        // footer.
        _errors = response.ErrorCodes;

        // The reCAPTCHA widget is reset after each attempt whenever a reference exists.
        if (TrialRegistrationState.CurrentModel.RecaptchaRef is not null)
        {
            await TrialRegistrationState.CurrentModel.RecaptchaRef.Reset();
        }
    }

    /// <summary>
    /// Email is trimmed before sending, while other fields go as entered; Trial marks this as a
    /// trial sign-up.
    /// </summary>
    private RegisterDto GetRegisterDto()
    {
        return new RegisterDto
        {
            FirstName = TrialRegistrationState.CurrentModel.FirstName,
            LastName = TrialRegistrationState.CurrentModel.LastName,
            Email = TrialRegistrationState.CurrentModel.Email.Trim(),
            PhonePrefix = TrialRegistrationState.CurrentModel.PhonePrefix,
            PhoneNumber = TrialRegistrationState.CurrentModel.PhoneNumber,
            Password = TrialRegistrationState.CurrentModel.Password,
            AgreedToMarketingEmails = TrialRegistrationState.CurrentModel.AgreedToMarketingEmails,
            RecaptchaResponse = TrialRegistrationState.CurrentModel.RecaptchaResponse,
            ProtectedData = TrialRegistrationState.CurrentModel.ProtectedData,
            Trial = true
        };
    }
    /// <summary>
    /// PropertiesCount takes the first selected value, or the type's default when nothing was
    /// selected.
    /// </summary>
    private CompanyCreateDto GetCompanyCreateDto()
    {
        return new CompanyCreateDto
        {
            Name = TrialRegistrationState.CurrentModel.CompanyName,
            CompanyCreatorRole = GetRoleText(),
            Industry = GetIndustryText(),
            PropertiesCount = TrialRegistrationState.CurrentModel.PropertyCount.FirstOrDefault(),
            Type = GetCompanyType(),
            StartTrial = true
        };
    }

    /// <summary>
    /// Uses only the first selected role; an empty list yields the enum's default value, which is
    /// matched like any other, and unlisted roles map to Organisation.
    /// </summary>
    private SelectedCompanyType GetCompanyType()
    {
        return TrialRegistrationState.CurrentModel.Role.FirstOrDefault() switch
        {
            CompanyCreatorRole.Agency or CompanyCreatorRole.PropertyManager
                => SelectedCompanyType.AgencyOrManagementCompany,
            CompanyCreatorRole.BusinessOwner
                => SelectedCompanyType.Business,
            _ => SelectedCompanyType.Organisation
        };
    }

    /// <summary>
    /// Non-blank free text wins and is trimmed; otherwise the first role's localized description,
    /// or null when no role is selected.
    /// </summary>
    private string GetRoleText()
    {
        List<CompanyCreatorRole> cachedRoles = TrialRegistrationState.CurrentModel.Role;
        string otherText = TrialRegistrationState.CurrentModel.OtherRole;

        if (!string.IsNullOrWhiteSpace(otherText))
        {
            return otherText.Trim();
        }

        return cachedRoles.Count > 0
            ? cachedRoles.First().GetLocalizedDescription()
            : null;
    }

    /// <summary>
    /// Same rule as GetRoleText, applied to the industry free text and selected industries.
    /// </summary>
    private string GetIndustryText()
    {
        List<CompanyIndustry> cachedIndustries = TrialRegistrationState.CurrentModel.Industry;
        string otherText = TrialRegistrationState.CurrentModel.OtherIndustry;

        if (!string.IsNullOrWhiteSpace(otherText))
        {
            return otherText.Trim();
        }

        return cachedIndustries.Count > 0
            ? cachedIndustries.First().GetLocalizedDescription()
            : null;
    }
}
