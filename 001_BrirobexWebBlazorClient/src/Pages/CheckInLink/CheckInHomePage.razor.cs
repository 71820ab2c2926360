/*
 * Check-in page reached through a per-property link with an auth code. It wraps the kiosk map and
 * content in BaseKioskTemplate and lets a user who is already checked in check out.
 * OnInitializedAsync loads the link context and checks whether its user is checked in at this
 * property; if so, it stores that user in KioskService.CurrentUser. _isUserCheckedIn and
 * _isLoading decide whether the content offers check-in or check-out. Check-out first opens a
 * confirmation dialog built from CurrentUser, and confirming it creates the check-out and
 * navigates to the success page. ValidateCurrentUser guards both steps.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Templates;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.CheckInLink;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/checkin/{PropertyId:long}/{AuthCode}/")]
public class CheckInHomePage : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ICheckInLinkService CheckInLinkService { get; set; }
    [Inject] private IKioskService KioskService { get; set; }
    [Inject] private IKioskContentService KioskContentService { get; set; }
    /// <summary>
    /// The long route constraint means a URL with a non-numeric property id does not match this
    /// page.
    /// </summary>
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }

    private string _propertyName;
    private bool _isUserCheckedIn;
    private bool _isConfirmationDialogVisible;
    /// <summary>
    /// Null until the check-out action builds it, so before that the dialog receives a one-element
    /// list holding null.
    /// </summary>
    private CheckOutListUserModel _userToCheckOut;
    
    private bool _isLoading;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.CheckIn);
        builder.CloseComponent();

        builder.OpenComponent<KioskCheckoutConfirmationDialog>(2);
        builder.AddComponentParameter(3, "UsersToCheckOut", new List<CheckOutListUserModel> { _userToCheckOut });
        builder.AddComponentParameter(4, "OnCheckOutClicked", EventCallback.Factory.Create<bool>(this, CheckOutUsers));
        builder.AddComponentParameter(5, "IsVisible", _isConfirmationDialogVisible);
        builder.AddComponentParameter(6, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => _isConfirmationDialogVisible = value));
        builder.CloseComponent();

        RenderFragment body = bodyBuilder =>
        {
            bodyBuilder.OpenElement(0, "div");
            bodyBuilder.AddAttribute(1, "class", "kiosk-home-container");

            bodyBuilder.OpenElement(2, "div");
            bodyBuilder.AddAttribute(3, "class", "kiosk-map-container");
            bodyBuilder.OpenComponent<KioskHomeMap>(4);
            bodyBuilder.AddComponentParameter(5, "PropertyId", PropertyId);
            bodyBuilder.AddComponentParameter(6, "AuthCode", AuthCode);
            bodyBuilder.CloseComponent();
            bodyBuilder.CloseElement();

            bodyBuilder.OpenComponent<KioskHomeContent>(7);
            bodyBuilder.AddComponentParameter(8, "PropertyId", PropertyId);
            bodyBuilder.AddComponentParameter(9, "AuthCode", AuthCode);
            bodyBuilder.AddComponentParameter(10, "IsLocked", false);
            bodyBuilder.AddComponentParameter(11, "IsQrVisible", false);
            // CanCheckIn and CanCheckOut are never both true, and both are false while loading.
            bodyBuilder.AddComponentParameter(12, "CanCheckIn", !_isUserCheckedIn && !_isLoading);
            bodyBuilder.AddComponentParameter(13, "CanCheckOut", _isUserCheckedIn && !_isLoading);
            bodyBuilder.AddComponentParameter(14, "PropertyName", _propertyName);
            // Passed as a plain Action rather than an EventCallback, so the handler has to call
            // StateHasChanged itself.
            bodyBuilder.AddComponentParameter(15, "CheckOutAction", (Action)GetUsersAndShowConfirmationDialog);
            bodyBuilder.CloseComponent();

            bodyBuilder.CloseElement();
        };

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "style", "height: 100vh;");
        builder.OpenComponent<BaseKioskTemplate>(9);
        builder.AddComponentParameter(10, "PropertyId", PropertyId);
        builder.AddComponentParameter(11, "AuthCode", AuthCode);
        builder.AddAttribute(12, "Body", body);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        _isLoading = true;
        KioskService.IsPageInitialized = true;
        
        CheckInLinkContext context = await CheckInLinkService.GetCheckInLinkContext();
        // The string context id is compared with the string form of the route id, so route 42
        // matches only "42". On a mismatch _isUserCheckedIn stays false and the page offers
        // check-in.
        if (context.PropertyId == PropertyId.ToString())
        {
            _isUserCheckedIn =
                await KioskService.IsUserCheckedIn(PropertyId.ToString(), AuthCode, context.UserEmailAddress);
            
            if (_isUserCheckedIn)
            {
                // If the lookup or its Content is null, CurrentUser becomes null, which
                // ValidateCurrentUser then detects.
                KioskService.CurrentUser = (await KioskService.GetUserByEmail(context.PropertyId, AuthCode, context.UserEmailAddress))?.Content?.ToModel();
            }
        }
        
        _isLoading = false;
        _propertyName = await KioskContentService.GetCurrentPropertyName(PropertyId.ToString(), AuthCode);
        // Run once after loading to catch a checked-in flag with no loaded user before the page
        // renders; its return value is not needed here.
        ValidateCurrentUser();
        await InvokeAsync(StateHasChanged);
    }

    private void GetUsersAndShowConfirmationDialog()
    {
        if (!ValidateCurrentUser())
        {
            return;
        }
        
        KioskUserModel user = KioskService.CurrentUser;
        
        // Splits the stored full name into the first and last names the dialog model expects.
        BriroBex.Portable.Common.Utils.NameUtils.GetFirstAndLastFromFullName(user.Name, out var firstName, out var lastName);
        
        _userToCheckOut = new CheckOutListUserModel()
        {
            FirstName = firstName,
            LastName = lastName,
            IsSelectedToCheckOut = true,
            UserId = user.Id,
            OtherVisitors = user.NumOfOtherVisitors
        };
            
        // Shows the dialog with this single user preselected for check-out.
        _isConfirmationDialogVisible = true;
        StateHasChanged();
    }

    private async Task CheckOutUsers()
    {
        if (!ValidateCurrentUser())
        {
            return;
        }
        
        // Checks out only the current user; the collection expression builds a one-element id
        // list.
        await KioskService.CreateCheckOut(PropertyId.ToString(), AuthCode, [KioskService.CurrentUser.Id]);
        
        // The success URL is built from the service's BaseUrl and the route values, with the
        // multiple-people flag false because only one person checks out.
        NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/checkout/success?areMultiplePeopleCheckingOut=false&" +
                                     $"firstCheckedOutUserFullName={KioskService.CurrentUser.Name}");
    }

    /// <summary>
    /// Returns true only when CurrentUser is set. If the page thinks the user is checked in but no
    /// user is loaded, it logs the error, clears the flag so check-in is offered, and returns
    /// false. With no user and no flag it returns false without logging.
    /// </summary>
    private bool ValidateCurrentUser()
    {
        if (KioskService.CurrentUser == null && _isUserCheckedIn)
        {
            Log.Error("Bad user state found in check-in QR at Property Id {PropertyId}. Enabling Check-In button so that user can proceed to check-in", PropertyId);
            _isUserCheckedIn = false;
            
            return false;
        }

        return KioskService.CurrentUser != null;
    }
}
