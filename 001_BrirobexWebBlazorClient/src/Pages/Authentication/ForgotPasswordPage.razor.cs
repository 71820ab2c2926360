/*
 * Renders a forgot-password form that collects an email address, asks the user service for a reset
 * link, and then swaps the form for a "check your email" message once the request succeeds.
 * BuildRenderTree branches on _sentReset. When it is false it renders a BasicForm whose Fields
 * fragment binds an email input to _dto.Email and whose Footer holds an error text component and a
 * submit button. ResetPassword runs on valid submit and sends the errors it gets back to the error
 * service, or sets _sentReset on success. _isLoading drives the button's loading state while the
 * request is in flight.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Authentication;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Account;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(LoginLayout))]
[Route("/account/forgot-password")]
public class ForgotPasswordPage : ComponentBase
{
    [Inject] private IErrorService ErrorService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    
    /// <summary>
    /// One request object is shared by the input binding, the submit handler and the success
    /// message, which formats its Email.
    /// </summary>
    private readonly ForgotPasswordDto _dto = new();
    /// <summary>
    /// Assigned by the reference capture in the footer fragment, so it is null until the form has
    /// rendered at least once.
    /// </summary>
    private ErrorResponseText _errorResponseText;
    private bool _sentReset;
    private bool _isLoading;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.ForgotPassword);
        builder.CloseComponent();

        // Nothing sets _sentReset back to false, so after one successful request this branch
        // replaces the form for the rest of the component's life.
        if (_sentReset)
        {
            builder.OpenComponent<LoginLayoutHeading>(2);
            builder.AddComponentParameter(3, "Heading", Resource.CheckYourEmail);
            builder.CloseComponent();

            // Each RenderFragment writes through its own builder, so its sequence numbers start
            // again at 0 without clashing with the outer ones.
            RenderFragment instructions = textBuilder =>
                textBuilder.AddContent(0, string.Format(Resource.ResetPasswordEmailSentInstructions, _dto.Email));

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex flex-column gap-4 w100");
            builder.OpenComponent<BrirobexText>(6);
            builder.AddComponentParameter(7, "Style", "text-align: center;");
            builder.AddAttribute(8, "ChildContent", instructions);
            builder.CloseComponent();
            builder.CloseElement();
            // Returning here keeps the form from also rendering below the instructions.
            return;
        }

        builder.OpenComponent<LoginLayoutHeading>(9);
        builder.AddComponentParameter(10, "Heading", Resource.ForgotPasswordHeading);
        builder.CloseComponent();

        RenderFragment fields = fieldsBuilder =>
        {
            fieldsBuilder.OpenComponent<BrirobexInput<string>>(0);
            fieldsBuilder.AddComponentParameter(1, "Label", Resource.Email);
            fieldsBuilder.AddComponentParameter(2, "Placeholder", Resource.YourEmailAddress);
            fieldsBuilder.AddComponentParameter(3, "InputType", MudBlazor.InputType.Email);
            fieldsBuilder.AddComponentParameter(4, "Required", true);
            fieldsBuilder.AddComponentParameter(5, "Validation", CommonValidators.Email());
            fieldsBuilder.AddComponentParameter(6, "MaxLength", 256);
            fieldsBuilder.AddComponentParameter(7, "aria-label", Resource.Email);
            // Value plus ValueChanged is manual two-way binding, and the callback writes each edit
            // straight into _dto.Email.
            fieldsBuilder.AddComponentParameter(8, "Value", _dto.Email);
            fieldsBuilder.AddComponentParameter(9, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => _dto.Email = value));
            fieldsBuilder.CloseComponent();
        };

        RenderFragment buttonText = textBuilder => textBuilder.AddContent(0, Resource.ResetPassword);

        RenderFragment footer = footerBuilder =>
        {
            footerBuilder.OpenComponent<ErrorResponseText>(0);
            // Keeps a reference to the rendered error component so ResetPassword can clear it and
            // set messages on it directly.
            footerBuilder.AddComponentReferenceCapture(1, value => _errorResponseText = (ErrorResponseText)value);
            footerBuilder.CloseComponent();

            footerBuilder.OpenComponent<SubmitButton>(2);
            // Read at render time, so the button shows loading only after a re-render that follows
            // a change to _isLoading.
            footerBuilder.AddComponentParameter(3, "Loading", _isLoading);
            footerBuilder.AddAttribute(4, "ChildContent", buttonText);
            footerBuilder.CloseComponent();
        };

        builder.OpenComponent<BasicForm>(11);
        // ResetPassword runs only after the form validates, so the Required and email validators
        // on the input have already passed.
        builder.AddComponentParameter(12, "OnValidSubmit", EventCallback.Factory.Create(this, ResetPassword));
        builder.AddComponentParameter(13, "Style", "width: 100%;");
        builder.AddAttribute(14, "Fields", fields);
        builder.AddAttribute(15, "Footer", footer);
        builder.CloseComponent();
    }

    private async Task ResetPassword()
    {
        // Blazor re-renders after the synchronous part of an event handler when it returns an
        // unfinished task, so the button shows loading during the awaited call.
        _isLoading = true;
        
        // The trimmed value is written back, so the request and the later success message both use
        // the address without surrounding whitespace.
        _dto.Email = _dto.Email.Trim();
        _errorResponseText.Clear();

        var response = await UserService.GetResetPasswordLink(_dto);

        if (response.ErrorCodes.Any())
        {
            // The attempt-limit code gets its own message and is removed from the list, so
            // HandleAnyErrors only deals with the remaining codes.
            if (response.ErrorCodes.Contains(BriroBex.Portable.Common.Enums.ErrorCode.MaxNumberOfAttemptsReached))
            {
                Log.Warning("SECURITY: User has reached the limit of reset password requests");
                _errorResponseText.SetCustomErrorMessage(Resource.ErrorCodeMaxNumberOfAttemptsReached);
                response.ErrorCodes.Remove(BriroBex.Portable.Common.Enums.ErrorCode.MaxNumberOfAttemptsReached);
            }
            
            ErrorService.HandleAnyErrors(response);
        }
        else
        {
            _sentReset = true;
        }
        
        // The flag is reset on both the error and success paths, and the explicit re-render shows
        // either the success view or the re-enabled button.
        _isLoading = false;
        await InvokeAsync(StateHasChanged);
    }
}
