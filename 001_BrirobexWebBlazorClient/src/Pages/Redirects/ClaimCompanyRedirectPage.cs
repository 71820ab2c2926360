/*
 * Resolves a claim-company link for a pre-created company behind a splash screen. It loads the
 * logged-in user and the pre-company, checked with the claimAuth code, and stops with a message if
 * the lookup fails or returns nothing. Otherwise it sends an analytics track event and branches on
 * the company's contact. A contact with a user account must be signed in as that account to reach
 * claim setup. A contact that is only a pre-user must be signed out, and is sent to pre-user setup
 * with the register code and referral details.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/links/claim-companies/{PreCompanyId:long}")]
public class ClaimCompanyRedirectPage: ComponentBase
{
    [Inject] private ISettings Settings { get; set; } = null!;
    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
    [Inject] private IErrorService ErrorService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IPreCompanyService PreCompanyService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    
    [Parameter]
    public long PreCompanyId { get; set; }
        
    [Parameter]
    [SupplyParameterFromQuery(Name = "claimAuth")]
    public string? ClaimAuthCode { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "registerAuth")]
    public string? PreUserAuthCode { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "referral")]
    public string? Referral { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "referral-company-id")]
    public long? ReferralCompanyId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSplashScreen>(0);
        builder.CloseComponent();
    }
        
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var loggedInUser = await UserService.GetLoggedInUserAsync();

        var response = await PreCompanyService.GetPreCompany(PreCompanyId, ClaimAuthCode);

        // The TryParse result is ignored; if Referral is null or not parsable, referral keeps the
        // enum's default value.
        Enum.TryParse(Referral, out UserRegistrationReferral referral);

        // Error codes are checked before Content, so a failed lookup goes to the error service
        // rather than being shown as already claimed.
        if (response.ErrorCodes.Any())
        {
            ErrorService.HandleAnyErrors(response);
            NavigationManager.NavigateToHome();
            return;
        }

        if (response.Content == null)
        {
            Snackbar.Add(Resource.AlreadyClaimed, Severity.Error);
            NavigationManager.NavigateToHome();
            return;
        }

        var dto = response.Content;
        var contact = dto.ContactProxyUser;

        // Tracking runs before the contact branches, so it is sent even when the user is then
        // turned away or hits the unknown-contact error.
        await TrackLinkFollowed(dto);

        // UserId is tested first, so a contact with both ids set is treated as an existing user.
        if (contact.UserId.HasValue)
        {
            NavigateForUserContact(loggedInUser, dto);
            return;
        }

        if (contact.PreUserId.HasValue)
        {
            NavigateForPreUserContact(loggedInUser, contact.PreUserId.Value, referral, ReferralCompanyId);
            return;
        }

        // Reached only when the contact has neither a user id nor a pre-user id.
        Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
        NavigationManager.NavigateToHome();
    }
    
    private void NavigateForUserContact(UserInfoDto? loggedInUser, PreCompanyDto dto)
    {
        // With no session, the user is sent to login with this link as the return target; the
        // final false adds a history entry instead of replacing the current one.
        if (loggedInUser == null)
        {
            var currentUri = NavigationManager.UriWithoutBase();
            NavigationManager.NavigateTo(PageUrls.Login(currentUri), false, false);
            return;
        }

        // A signed-in user who is not the contact gets a warning and is sent home without being
        // logged out.
        if (loggedInUser.UserId != dto.ContactProxyUser.UserId)
        {
            Snackbar.Add(Resource.LoginAsUserWhoReceivedThisLink, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        NavigationManager.NavigateTo(PageUrls.SetupClaimCompany(PreCompanyId), false, false);
    }

    private void NavigateForPreUserContact(UserInfoDto? loggedInUser, long preUserId, UserRegistrationReferral referral = UserRegistrationReferral.Unknown, long? referralCompanyId = null)
    {
        // This path leads to registering a new account, so it is refused while anyone is signed
        // in.
        if (loggedInUser != null)
        {
            Snackbar.Add(Resource.LogOutFirstToUseThisLink, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        // PreUserAuthCode comes from the registerAuth query value and may be null; PreCompanyId is
        // passed along as well.
        var registerUri = PageUrls.SetupPreUser(preUserId, PreUserAuthCode, referral, referralCompanyId, PreCompanyId);

        NavigationManager.NavigateTo(registerUri, false, false);
    }

    private async Task TrackLinkFollowed(PreCompanyDto dto)
    {
        var segmentAnalyticsWrapper = new SegmentAnalyticsWrapper(JsRuntime, Settings.SegmentWriteKey);
        // The wrapper is created on each call with the write key from settings, and it must be
        // initialised before SendTrack.
        await segmentAnalyticsWrapper.Init();

        // Both values are strings: a contact created by company 42 gives referring_company_id
        // "42".
        var properties = new Dictionary<string, string>
        {
            { "referred_email", dto.ContactProxyUser.Email },
            { "referring_company_id", dto.CreatedByCompanyId.ToString() }
        };

        await segmentAnalyticsWrapper.SendTrack("Invited Company Viewed Claim", properties);
    }
}
