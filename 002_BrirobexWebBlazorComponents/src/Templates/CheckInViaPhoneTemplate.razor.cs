/*
 * Lets a kiosk visitor find their account by phone number and then continue into check-in. The
 * phone prefix and local number live on KioskService.CurrentlyCreatingUser, so entered values
 * persist in the shared service. On submit, ConfirmCheckInViaPhone looks up matching users. No
 * match goes to registration, one match continues at once, and several matches switch rendering to
 * a PhoneUserSelector until the visitor picks a user or presses Back. ContinueCheckIn loads the
 * chosen user by email into KioskService.CurrentUser and then navigates to the check-in page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Portable.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Templates;

public class CheckInViaPhoneTemplate : ComponentBase {
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime Js { get; set; }
    [Inject] private ICheckInLinkService CheckInLinkService { get; set; }
    [Inject] private IKioskContentService KioskContentService { get; set; }
    [Inject] private IKioskService KioskService { get; set; }

    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }
    [Parameter] public RenderFragment BackButton { get; set; }
    [Parameter] public int? SecondsBeforeRedirect { get; set; } = null;

    /// <summary>
    /// Each lookup replaces this list, which holds the candidates shown by the selector.
    /// </summary>
    private List<UserDisambiguationModel> Users { get; set; } = new();

    /// <summary>
    /// Reads and writes go straight to the shared service, so this component holds no copy of the
    /// bound value.
    /// </summary>
    private string SelectedPhonePrefix {
        get => KioskService.CurrentlyCreatingUser.PhoneNumber.Prefix;
        set => KioskService.CurrentlyCreatingUser.PhoneNumber.Prefix = value;
    }

    private string InputNumber {
        get => KioskService.CurrentlyCreatingUser.PhoneNumber.LocalNumber;
        set => KioskService.CurrentlyCreatingUser.PhoneNumber.LocalNumber = value;
    }

    private bool ShowUsersSelection { get; set; } = false;

    private bool _isNextPageLoading = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // The two views are exclusive; returning here keeps the phone form out of the tree while
        // the selector is shown.
        if (ShowUsersSelection) {
            builder.OpenComponent<PhoneUserSelector>(0);
            builder.AddAttribute(1, "PropertyId", PropertyId);
            builder.AddAttribute(2, "AuthCode", AuthCode);
            builder.AddAttribute(3, "Users", Users);
            builder.AddAttribute(4, "OnUserSelected", EventCallback.Factory.Create<UserDisambiguationModel>(this, ContinueCheckIn));
            builder.AddAttribute(5, "OnBackClicked", EventCallback.Factory.Create(this, UsersSelectionBackClicked));
            builder.AddAttribute(6, "SecondsBeforeRedirect", SecondsBeforeRedirect);
            builder.AddAttribute(7, "IsNextPageLoading", _isNextPageLoading);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<CheckInViaPhone>(8);
        builder.AddAttribute(9, "PropertyId", PropertyId);
        builder.AddAttribute(10, "AuthCode", AuthCode);
        builder.AddAttribute(11, "SecondsBeforeRedirect", SecondsBeforeRedirect);
        builder.AddAttribute(12, "IsNextPageLoading", _isNextPageLoading);
        builder.AddAttribute(13, "Submit", EventCallback.Factory.Create(this, ConfirmCheckInViaPhone));
        builder.AddAttribute(14, "BackButton", BackButton);
        builder.AddAttribute(15, "SelectedPhonePrefix", SelectedPhonePrefix);
        // These callbacks complete two-way binding: the child reports each edit, and the edit is
        // written back into the service-backed properties.
        builder.AddAttribute(16, "SelectedPhonePrefixChanged", EventCallback.Factory.Create<string>(this, value => { SelectedPhonePrefix = value; }));
        builder.AddAttribute(17, "InputNumber", InputNumber);
        builder.AddAttribute(18, "InputNumberChanged", EventCallback.Factory.Create<string>(this, value => { InputNumber = value; }));
        builder.CloseComponent();
    }

    private async void UsersSelectionBackClicked() {
        ShowUsersSelection = false;

        await InvokeAsync(StateHasChanged);
    }

    private async Task ConfirmCheckInViaPhone() {
        // The flag reaches the child only on a render and is cleared again as soon as the lookup
        // returns.
        _isNextPageLoading = true;

        var usersResponse = await KioskService.GetUsersWithPhoneNumber(PropertyId.ToString(), AuthCode, InputNumber, SelectedPhonePrefix);

        _isNextPageLoading = false;

        Users = usersResponse.Content.Select(u => u.ToModel()).ToList();

        // Zero matches mean an unknown number, so the visitor is sent to the register page.
        if (!Users.Any()) {
            NavigationManager.NavigateTo(PageUrls.Kiosk.KioskRegister(PropertyId, AuthCode, KioskService.IsCheckInLink), false, false);
            return;
        }

        if (Users.Count > 1) {
            ShowUsersSelection = true;

            await InvokeAsync(StateHasChanged);
            return;
        }

        // Exactly one user remains at this point, so Single does not throw.
        await ContinueCheckIn(Users.Single());
    }

    private async Task ContinueCheckIn(UserDisambiguationModel user) {
        _isNextPageLoading = true;
        // Rendering first lets the child show its loading state during the service calls below.
        await InvokeAsync(StateHasChanged);

        if (KioskService.IsCheckInLink) {
            // Only check-in links record a context, which holds the property id and the chosen
            // email.
            await CheckInLinkService.SetCheckInLinkContext(new CheckInLinkContext(PropertyId.ToString(), user.EmailAddress));
        }

        var userResponse = await KioskService.GetUserByEmail(PropertyId.ToString(), AuthCode, user.EmailAddress);
        // The email lookup result becomes the current user that later pages read, such as the
        // check-in success greeting.
        KioskService.CurrentUser = userResponse.Content.ToModel();

        NavigationManager.NavigateTo(PageUrls.Kiosk.KioskCheckIn(PropertyId, AuthCode, KioskService.IsCheckInLink), false, false);
    }
}
