/*
 * Lets a user set a new password from an emailed link, on one of two paths. If the link carries a
 * reset-code, the form goes to the identity reset call. Otherwise it goes to the token-based call,
 * which returns error codes. Email and token come from the query string and are copied into a
 * shared DTO that the form fields also write to. A failure can set a try-again title, after which
 * rendering shows only a message and a Try again button in place of the form.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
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
using Portable.Dtos.Account;
using Portable.Dtos.Account.Identity;
using Shared.Tools;

namespace Brirobex.WebBlazor.Client.Pages.Authentication
{
    [Route("/account/reset-password")]
    [Route("/app-link/reset-password")]
    [Layout(typeof(LoginLayout))]
    public class ResetPasswordPage : ComponentBase
    {
        /// <summary>
        /// Bound to the form fields and sent as-is on the token path; the identity path copies its
        /// email and new password into its own DTO.
        /// </summary>
        private readonly Portable.Dtos.Account.ResetPasswordDto _dto = new();
        /// <summary>
        /// Drives the submit button's loading state; it is reset only on failure, because success
        /// navigates away.
        /// </summary>
        private bool _isLoading;

        [Parameter]
        [SupplyParameterFromQuery(Name = "token")]
        public string? Token { get; set; }

        /// <summary>
        /// Whether this is blank decides which endpoint Submit uses.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "reset-code")]
        public string? ResetCode { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "email")]
        public string? Email { get; set; }

        /// <summary>
        /// Once the title is non-null, BuildRenderTree returns before drawing the form; nothing in
        /// this class sets it back to null.
        /// </summary>
        private string? _tryAgainErrorTitle;
        private string? _tryAgainErrorHelpText;

        /// <summary>
        /// Shown under the email input and cleared at the start of each submit, so the form stays
        /// usable for another attempt.
        /// </summary>
        private string? _emailErrorMessage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.ResetYourPassword);
            builder.CloseComponent();

            if (_tryAgainErrorTitle != null)
            {
                builder.OpenComponent<LoginLayoutHeading>(2);
                builder.AddComponentParameter(3, "Heading", _tryAgainErrorTitle);
                builder.CloseComponent();

                builder.OpenComponent<BrirobexText>(4);
                builder.AddComponentParameter(5, "Style", "text-align: center;");
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, _tryAgainErrorHelpText)));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexButton>(8);
                // Try again sends the user to the forgot-password page to request a new link,
                // without forcing a full page reload.
                builder.AddComponentParameter(9, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.ForgotPassword(), false)));
                builder.AddComponentParameter(10, "FullWidth", true);
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, Resource.TryAgain)));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<LoginLayoutHeading>(13);
            builder.AddComponentParameter(14, "Heading", Resource.ResetYourPassword);
            builder.CloseComponent();

            builder.OpenComponent<BasicForm>(15);
            // BasicForm calls Submit only when the fields pass validation.
            builder.AddComponentParameter(16, "OnValidSubmit", EventCallback.Factory.Create(this, Submit));
            builder.AddComponentParameter(17, "Style", "width: 100%;");
            builder.AddAttribute(18, "Fields", (RenderFragment)BuildFields);
            builder.AddAttribute(19, "Footer", (RenderFragment)(footer =>
            {
                // Sequence numbers restart at 0 because the footer fragment has its own builder.
                footer.OpenComponent<SubmitButton>(0);
                footer.AddComponentParameter(1, "Loading", _isLoading);
                footer.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, Resource.Reset)));
                footer.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder fields)
        {
            fields.OpenComponent<BrirobexInput<string>>(0);
            fields.AddComponentParameter(1, "Label", Resource.Email);
            fields.AddComponentParameter(2, "Placeholder", Resource.YourEmailAddress);
            fields.AddComponentParameter(3, "InputType", MudBlazor.InputType.Email);
            fields.AddComponentParameter(4, "Required", true);
            fields.AddComponentParameter(5, "Validation", CommonValidators.Email());
            fields.AddComponentParameter(6, "aria-label", Resource.Email);
            fields.AddComponentParameter(7, "Value", _dto.Email);
            fields.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _dto.Email = value));
            fields.CloseComponent();

            // The inline error appears only after a ClientIdentityMismatch result from the token
            // path.
            if (!string.IsNullOrWhiteSpace(_emailErrorMessage))
            {
                fields.OpenComponent<BrirobexText>(9);
                fields.AddComponentParameter(10, "Color", (FontColor?)FontColor.Error);
                fields.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, _emailErrorMessage)));
                fields.CloseComponent();
            }

            fields.OpenComponent<PasswordField>(13);
            fields.AddComponentParameter(14, "Label", Resource.NewPassword);
            fields.AddComponentParameter(15, "Placeholder", Resource.NewPassword);
            fields.AddComponentParameter(16, "Value", _dto.NewPassword);
            fields.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _dto.NewPassword = value));
            fields.CloseComponent();

            fields.OpenComponent<BrirobexInput<string>>(18);
            fields.AddComponentParameter(19, "Label", Resource.ConfirmPassword);
            fields.AddComponentParameter(20, "Placeholder", Resource.ConfirmPassword);
            fields.AddComponentParameter(21, "InputType", MudBlazor.InputType.Password);
            fields.AddComponentParameter(22, "Immediate", true);
            fields.AddComponentParameter(23, "Required", true);
            // The validator is built from NewPassword's value at render time. Each render rebuilds
            // it, so the comparison follows the latest password once the page re-renders.
            fields.AddComponentParameter(24, "Validation", CommonValidators.MustEqual(_dto.NewPassword, Resource.PasswordMismatch));
            fields.AddComponentParameter(25, "aria-label", Resource.ConfirmPassword);
            fields.AddComponentParameter(26, "Value", _dto.ConfirmPassword);
            fields.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _dto.ConfirmPassword = value));
            fields.CloseComponent();
        }

        /// <summary>
        /// Runs whenever parameters are set, prefilling the email field and the token from the
        /// query string.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            _dto.Email = Email;
            _dto.Token = Token;
        }

        /// <summary>
        /// Clears the inline email error, sends through the chosen endpoint, and on success shows a
        /// snackbar and moves to login.
        /// </summary>
        private async Task Submit()
        {
            _isLoading = true;
            _emailErrorMessage = null;

            // The token is copied again here, so the DTO holds the current parameter value even if
            // the parameters changed after OnParametersSet.
            _dto.Token = Token;

            // For example, a link with reset-code=abc goes to SubmitToIdentity; a link with only a
            // token goes to SubmitToOlderEndpoint.
            var success = string.IsNullOrWhiteSpace(ResetCode) ? await SubmitToOlderEndpoint() : await SubmitToIdentity();
            if (success)
            {
                Snackbar.Add(Resource.Saved, MudBlazor.Severity.Success);

                NavigationManager.NavigateTo(PageUrls.Login(), false);
                return;
            }

            _isLoading = false;
        }

        /// <summary>
        /// Success needs both no error codes and a true Content. The codes are checked in order, so
        /// a result holding both AccessCodeExpired and AccessCodeUsed shows the expired message. No
        /// error codes with a false Content matches none of the branches and goes to ErrorService.
        /// </summary>
        private async Task<bool> SubmitToOlderEndpoint()
        {
            var res = await UserService.ResetPassword(_dto);
            if (!res.ErrorCodes.Any() && res.Content)
            {
                return true;
            }
            // The three link errors switch the page to the try-again view, because the link cannot
            // be reused.
            if (res.ErrorCodes.Contains(ErrorCode.AccessCodeExpired))
            {
                _tryAgainErrorTitle = Resource.LinkHasExpired;
                _tryAgainErrorHelpText = Resource.LinkHasExpiredCheckEmailTryAgain;
            }
            else if (res.ErrorCodes.Contains(ErrorCode.AccessCodeUsed))
            {
                _tryAgainErrorTitle = Resource.LinkAlreadyUsed;
                _tryAgainErrorHelpText = Resource.LinkAlreadyUsedCheckEmailTryAgain;
            }
            else if (res.ErrorCodes.Contains(ErrorCode.NoAccessCodeFound))
            {
                _tryAgainErrorTitle = Resource.LinkNotFound;
                _tryAgainErrorHelpText = Resource.LinkNotFoundCheckEmailTryAgain;
            }
            else if (res.ErrorCodes.Contains(ErrorCode.ClientIdentityMismatch))
            {
                // An email mismatch keeps the form visible and marks the email field, so the user
                // can correct the address and resubmit.
                _emailErrorMessage = Resource.ResetPasswordLinkEmailNotMatch;
            }
            else
            {
                ErrorService.HandleAnyErrors(res);
            }

            return false;
        }
        /// <summary>
        /// Builds the identity DTO from the form values and the reset code, and succeeds only when
        /// Errors is empty. The first message of the first entry becomes the heading, and every
        /// message joined with ". " becomes the help text. For example, entries A:["x","y"] and
        /// B:["z"] give heading "x" and help text "x. y. z".
        /// </summary>
        private async Task<bool> SubmitToIdentity()
        {
            var dto = new Portable.Dtos.Account.Identity.ResetPasswordDto
            {
                Email = _dto.Email,
                NewPassword = _dto.NewPassword,
                ResetCode = ResetCode
            };
            var res = await UserService.ResetPassword(dto);
            if (!res.Errors.Any())
            {
                return true;
            }
            _tryAgainErrorTitle = res.Errors.First().Value.First();
             _tryAgainErrorHelpText = string.Join(". ", res.Errors.SelectMany(e => e.Value));

            return false;
        }

        /// <summary>
        /// The injected services are used by the submit paths and by the Try again button.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IErrorService ErrorService { get; set; } = null!;

        [Inject]
        private IUserService UserService { get; set; } = null!;
    }
}
