/*
 * Registers a guest at a property kiosk or through a check-in link. An existing user is found by
 * email and sent to check-in, and anyone else is registered as a new user. Name, email and phone
 * come from KioskService.CurrentlyCreatingUser, and the marketing choice comes from
 * IsMarketingChecked. KioskService also holds CurrentUser after either path. Its IsCheckInLink
 * flag decides which URL family is used and whether a check-in link context is stored before
 * navigating.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Users;


namespace Brirobex.WebBlazor.Client.Pages.Kiosk;

[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/register")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/register")]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/checkin/email")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/checkin/email")]
public partial class Register
{
    [Inject] private IJSRuntime Js { get; set; } = null!;

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ICheckInLinkService CheckInLinkService { get; set; } = null!;
    [Inject] private IKioskService KioskService { get; set; } = null!;

    [Parameter] public long PropertyId { get; set; }

    [Parameter] public string AuthCode { get; set; }

    private bool IsMarketingChecked { get; set; }

    private BrirobexInput<string> _nameField;
    private BrirobexInput<string> _emailField;
    private MudForm _registerForm;
    private bool _loading;

    /// <summary>
    /// Created and initialised lazily on the first submitting Enter press, then reused on later
    /// presses.
    /// </summary>
    private BlurElementWrapper BlurElement { get; set; }

    /// <summary>
    /// Enter or NumpadEnter with a blank email only moves focus to the email field. Otherwise it
    /// blurs every element with class mud-input-root and then runs Next.
    /// </summary>
    private async Task FormKeyPressed(KeyboardEventArgs e)
    {
        if (e.Key == "Enter" || e.Key == "NumpadEnter")
        {
            if (string.IsNullOrWhiteSpace(KioskService.CurrentlyCreatingUser.Email))
            {
                await _emailField.FocusAsync();
            }
            else
            {
                if (BlurElement is null)
                {
                    BlurElement = new BlurElementWrapper(Js);
                    await BlurElement.Init();
                }
                await BlurElement.BlurElementByClassName("mud-input-root");
                await Next();
            }
        }
    }

    /// <summary>
    /// The order matters. Validation runs first, then the email lookup, which navigates on its own
    /// when it returns true, so registration only happens for an email with no existing user. A
    /// null RegisterUser response clears the loading flag and leaves the user on the page. On
    /// success the flag stays set because navigation follows.
    /// </summary>
    private async Task Next()
    {
        if (!await Validate())
        {
            return;
        }

        if (await CheckEmail())
        {
            return;
        }

        CreatingKioskUserDto createdUser = CreateRegisterDto();
        var response = await KioskService.RegisterUser(PropertyId.ToString(), AuthCode, createdUser);
        if (response is null)
        {
            _loading = false;
            return;
        }

        KioskService.CurrentUser = response.Content.ToModel();
        if (KioskService.IsCheckInLink)
        {
            await CheckInLinkService.SetCheckInLinkContext(
                new CheckInLinkContext(PropertyId.ToString(), KioskService.CurrentUser.EmailAddress));
        }
        NavigationManager.NavigateTo(
            PageUrls.Kiosk.KioskRegisterSuccess(PropertyId, AuthCode, KioskService.IsCheckInLink));
    }

    /// <summary>
    /// Sets the loading flag and re-renders before awaiting field validation. On failure it forces
    /// both fields to show their errors and clears the flag. On success the flag is left set for
    /// the caller.
    /// </summary>
    private async Task<bool> Validate()
    {
        _loading = true;
        await InvokeAsync(StateHasChanged);
        await _nameField.Validate();
        await _emailField.Validate();

        if (_nameField.HasErrors || _emailField.HasErrors)
        {
            _nameField.ForceShowValidation();
            _emailField.ForceShowValidation();
            await _registerForm.Validate();
            _loading = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when it has already navigated to check-in. A blank email, a null response
    /// or null Content all count as not found, so Next goes on to register.
    /// </summary>
    private async Task<bool> CheckEmail()
    {
        if (string.IsNullOrWhiteSpace(KioskService.CurrentlyCreatingUser.Email))
        {
            return false;
        }

        KioskUserDto foundUser =
            (await KioskService.GetUserByEmail(PropertyId.ToString(), AuthCode, _emailField.Value))
            ?.Content;
        if (foundUser is not null)
        {
            KioskService.CurrentUser = foundUser.ToModel();

            //update the phone number if the user doesn't have one
            if (string.IsNullOrWhiteSpace(foundUser.PhoneNumber))
            {
                // The phone is taken from the data being entered and formatted by FullPhoneNumber
                // before the update call.
                foundUser.PhoneNumber = KioskService.CurrentlyCreatingUser.PhoneNumber.FullPhoneNumber();
                await KioskService.UpdateUserPhoneNumber(PropertyId.ToString(), AuthCode, foundUser);
            }

            if (KioskService.IsCheckInLink)
            {
                await CheckInLinkService.SetCheckInLinkContext(
                    new CheckInLinkContext(PropertyId.ToString(), KioskService.CurrentUser.EmailAddress));
            }
            NavigationManager.NavigateTo(
                PageUrls.Kiosk.KioskCheckIn(PropertyId, AuthCode, KioskService.IsCheckInLink));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Splits the single full-name entry into first and last names with NameUtils, and formats the
    /// phone number the same way as in CheckEmail.
    /// </summary>
    private CreatingKioskUserDto CreateRegisterDto()
    {
        NameUtils.GetFirstAndLastFromFullName(KioskService.CurrentlyCreatingUser.FullName, out string firstName,
            out string lastName);
        return new CreatingKioskUserDto
        {
            Email = KioskService.CurrentlyCreatingUser.Email,
            FirstName = firstName,
            LastName = lastName,
            PhoneNumber = KioskService.CurrentlyCreatingUser.PhoneNumber.FullPhoneNumber(),
            AcceptedMarketing = IsMarketingChecked
        };
    }
}
