/*
 * Email step of registration at /register. On initialisation it sends users who are already logged
 * in to home and trial links to get-access. Otherwise it starts registration state with the
 * referral, sets up the submit form wrapper, marks loading as done and then checks for an SSO
 * response. Both a form submit and a successful SSO response run the email availability check, and
 * only an available email moves on to register/details.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup
{
    [Layout(typeof(RegisterLayout))]
    [Route("/register")]
    public partial class RegisterPage : ComponentBase
    {
        #region Injected

        [Inject]
        private ISsoResponseParserService SsoResponseParserService { get; set; } = default!;
        [Inject]
        private IJSRuntime Js { get; set; } = default!;
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        private IRegistrationState RegistrationState { get; set; } = default!;
        [Inject]
        private IAccountService AccountService { get; set; } = default!;
        [Inject]
        private IUserService UserService { get; set; } = default!;

        #endregion 
        /// <summary>
        /// Completed once initialisation gets past the redirects; TrySetResult makes a second
        /// completion a no-op rather than an exception.
        /// </summary>
        private readonly TaskCompletionSource<bool> _doneLoading = new();

        private bool _loading;
        private bool _emailAlreadyInUse;
        private bool _ssoAuthFailedAccountExists;
        private bool _initialLoadDone;

        // Refs
        private SubmitFormWrapper _submitFormWrapper = null!;

        // Query string:
        [Parameter]
        [SupplyParameterFromQuery(Name = "referral")]
        public string? Referral { get; set; }

        /// <summary>
        /// Bound from the trial query value; when true the page redirects to get-access before any
        /// registration state is started.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "trial")]
        public bool Trial { get; set; }

        #region Lifecycle methods

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            var user = await UserService.GetLoggedInUserAsync(forceRefresh: false);
            // A signed-in user is sent home, and the method returns before touching registration
            // state, the form wrapper or SSO handling.
            if (user is not null)
            {
                NavigationManager.NavigateToHome();
                return;
            }

            if (Trial)
            {
                NavigationManager.NavigateTo("get-access");
                return;
            }

            RegistrationState.StartRegistration(Referral);
        
            _submitFormWrapper = new(Js);
            await _submitFormWrapper.Init();

            // Both load flags are set before the SSO check, so they are already true even if that
            // check navigates away.
            _doneLoading.TrySetResult(true);
            _initialLoadDone = true;
            await HandleSsoRedirect();
        }
        #endregion

        #region Events

        private async Task OnSubmit()
        {
            await NavigateIfFormIsValid();
        }

        #endregion Events

        #region Helper Methods
        private async Task NavigateIfFormIsValid()
        {
            if (await IsEmailAvailable())
            {
                NavigationManager.NavigateTo("register/details");
            }
        }

        private async Task<bool> IsEmailAvailable()
        {
            ClearErrors();

            _loading = true;
            _emailAlreadyInUse = false;

            // Uses whatever email the current model holds; on the SSO path that email was just
            // filled in from the parsed response.
            var response = await AccountService.IsEmailAvailable(RegistrationState.CurrentModel.Email);

            // Content true means the email is available, so the in-use flag is its negation:
            // Content false sets _emailAlreadyInUse and blocks navigation.
            _emailAlreadyInUse = !response.Content;

            _loading = false;

            return response.Content;
        }

        private async Task HandleSsoRedirect()
        {
            ClearErrors();
            // When no SSO response can be parsed, nothing more happens and the page waits for a
            // manual submit.
            if (SsoResponseParserService.TryParseSsoResponse(out var parsedResponse))
            {
                if (parsedResponse.Success)
                {
                    RegistrationState.SetDetailsFromWebAuthenticatorResponse(parsedResponse);
                    await NavigateIfFormIsValid();
                }
                else
                {
                    // This Enum.TryParse overload is case-sensitive, so the error string must
                    // match an SsoError name exactly. An unknown or null error leaves the flag
                    // false, so only the account-exists case is flagged.
                    if(Enum.TryParse<BriroBex.Portable.Common.Enums.SsoError>(parsedResponse.Error, out var enumResult)
                        && enumResult is BriroBex.Portable.Common.Enums.SsoError.Register_AccountExists)
                        _ssoAuthFailedAccountExists = true;
                }
            }
        }

        private void ClearErrors()
        {
            _emailAlreadyInUse = false;
            _ssoAuthFailedAccountExists = false;
        }
        #endregion
    }
}
