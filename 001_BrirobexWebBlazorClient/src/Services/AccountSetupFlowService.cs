/*
 * Runs the account setup wizard that follows a login or invite link. NavigateToNextUrl reloads the
 * signed-in user, then runs a fixed chain of steps: login state, registration, company, suggested
 * properties, biosecurity opt-in and finished page. The chain stops at the first step that sends
 * the browser elsewhere. Setup pages write the public properties and then call NavigateToNextUrl
 * again, so each pass resumes the chain and passes stages whose done flags are set or which the
 * user's data shows as complete. ResetFlow sets who the flow is for and clears progress, while
 * ResetFlowProgress clears only the progress flags and the cached user.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
using Resources = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Services
{
    public class AccountSetupFlowService : IAccountSetupFlowService
    {
        /// <summary>
        /// The result of one step: NavigatedAway ends the loop in NavigateToNextUrl because the
        /// browser is leaving for another page, and ContinueToNextStep lets the next step run.
        /// </summary>
        private enum NavigationResult
        {
            ContinueToNextStep,
            NavigatedAway,
        }
        
        public AccountSetupFlowService(
            IUserService userService,
            ICompanyService companyService,
            ISnackbar snackbar,
            NavigationManager navigationManager,
            ISuggestedPropertyService suggestedPropertyService,
            IPreCompanyService preCompanyService, 
            IAuthenticationService authenticationService,
            IRegistrationState registrationState)
        {
            _userService = userService;
            _companyService = companyService;
            _snackbar = snackbar;
            _navigationManager = navigationManager;
            _suggestedPropertyService = suggestedPropertyService;
            _preCompanyService = preCompanyService;
            _authenticationService = authenticationService;
            _registrationState = registrationState;
        }
        
        /// <summary>
        /// These identity inputs are set by ResetFlow, and ResetFlowProgress leaves them unchanged.
        /// </summary>
        public long? UserId { get; set; }
        public string? AuthCode { get; set; }
        public long? InvitedToCompanyId { get; set; }
        public long? PreCompanyId { get; set; }
        public UserRegistrationReferral Referral { get; set; }
        public bool IsFromSuggestedPropertiesBanner { get; set; }
        
        /// <summary>
        /// Setup pages write these progress flags, the steps read them, and ResetFlowProgress
        /// clears every one.
        /// </summary>
        public string? WaitingToJoinCompanyName { get; set; }
        public bool CreatedCompany { get; set; }
        public bool DoneWithSuggestedProperties { get; set; }
        public bool AnyNewlyApprovedSuggestedProperties { get; set; }
        public bool AnyUnapprovedSuggestedProperties { get; set; }
        public bool SentBiosecurityOptInToCompanyAdmins { get; set; }
        public bool DoneBiosecurity { get; set; }
        public bool OptedInMonitoringCompany { get; set; }
        public bool AnyUnapprovedMonitoringCompanies { get; set; }

        /// <summary>
        /// It is passed on to the registration URL and is kept across the email-match reset in
        /// GetIntoCorrectLoginState.
        /// </summary>
        private long? ReferralCompanyId { get; set; }

        /// <summary>
        /// A non-blank auth code marks a pre-user invite link for someone not yet registered, while
        /// null, empty or whitespace means a full account.
        /// </summary>
        private bool IsFullUser => string.IsNullOrWhiteSpace(AuthCode);
        private bool WaitingToJoinCompany => !string.IsNullOrWhiteSpace(WaitingToJoinCompanyName);

        private readonly IUserService _userService;
        private readonly IPreCompanyService _preCompanyService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ICompanyService _companyService;
        private readonly ISnackbar _snackbar;
        private readonly NavigationManager _navigationManager;
        private readonly ISuggestedPropertyService _suggestedPropertyService;
        private readonly IRegistrationState _registrationState;
        /// <summary>
        /// This is null when logged out or after ResetFlowProgress. The pre-user path can continue
        /// past GetIntoCorrectLoginState with it unset, but NavigateToRegistrationIfNeeded then
        /// always navigates away, because a found pre-user implies UserId has a value. So the later
        /// steps can dereference it with !.
        /// </summary>
        private UserInfoDto? _user;

        public async Task NavigateToNextUrl()
        {
            // The forced refresh lets each pass see memberships and flags that the previous setup
            // page may have changed.
            _user = await _userService.GetLoggedInUserAsync(forceRefresh: true);
            
            // Order matters: later steps assume a logged-in, registered user who has a company,
            // and the earlier steps navigate away whenever that is not yet true.
            var steps = new List<Func<Task<NavigationResult>>>
            {
                GetIntoCorrectLoginState,
                NavigateToRegistrationIfNeeded,
                NavigateToCompanyWizardIfNeeded,
                NavigateToSuggestedPropertiesIfNeeded,
                NavigateToOptInUrlIfNeeded,
                NavigateToFinishedPage
            };

            foreach (var step in steps)
            {
                var stepResult = await step();
                if (stepResult == NavigationResult.NavigatedAway) return;
            }
        }

        /// <summary>
        /// This starts a flow for a link's target, where companyId is the invited company. Example:
        /// ResetFlow(5, "abc", 9) makes user 5 a pre-user invited to company 9, with all progress
        /// cleared.
        /// </summary>
        public void ResetFlow(long userId, string? authCode, long? companyId, UserRegistrationReferral referral = UserRegistrationReferral.NotSet, long? referralCompanyId = null, long? preCompanyId = null)
        {
            UserId = userId;
            AuthCode = authCode;
            InvitedToCompanyId = companyId;
            PreCompanyId = preCompanyId;
            Referral = referral;
            
            ResetFlowProgress(referralCompanyId);
        }

        /// <summary>
        /// This keeps the identity inputs so the same user can restart the flow. referralCompanyId
        /// is always overwritten, so omitting it drops any earlier referral company.
        /// </summary>
        public void ResetFlowProgress(long? referralCompanyId = null)
        {
            IsFromSuggestedPropertiesBanner = false;
            WaitingToJoinCompanyName = null;
            CreatedCompany = false;
            DoneWithSuggestedProperties = false;
            AnyNewlyApprovedSuggestedProperties = false;
            AnyUnapprovedSuggestedProperties = false;
            SentBiosecurityOptInToCompanyAdmins = false;
            DoneBiosecurity = false;
            OptedInMonitoringCompany = false;
            AnyUnapprovedMonitoringCompanies = false;
            
            ReferralCompanyId = referralCompanyId;
            _user = null; // Causes this value to get refreshed by `GetIntoCorrectLoginState`.
        }

        /// <summary>
        /// It predicts whether the opt-in step leads to recording. The result is true when another
        /// company asks to monitor the active company, or when the user administers it and did not
        /// arrive from the suggested properties banner.
        /// </summary>
        public async Task<bool> WillGoToBiosecurityRecording()
        {
            // The user is fetched only when none is cached, so the one loaded by NavigateToNextUrl
            // is reused.
            _user ??= await _userService.GetLoggedInUserAsync(forceRefresh: true);

            // May also check that `AnyUnapprovedMonitoringCompanies == true`, but attempting to record without
            // an active monitor will take them back to this page.
            var selectedCompanyHasMonitor = _user.IdOfOsiCompanyRequestingToMonitorActiveCompany != null || (!IsFromSuggestedPropertiesBanner && _user.IsCompanyAdmin);
            return selectedCompanyHasMonitor;
        }

        // This method supports two login URL types - `Setup/Complete/{userId}/{token}/{maybe company id}`, and `Setup/Complete/{userId}/{maybe company id}`
        // so we need to use nullable variables here.
        private async Task<NavigationResult> GetIntoCorrectLoginState()
        {
            // For a pre-user link, the user ID and code are validated before anything else.
            if (!IsFullUser)
            {
                PreUserDto? preUser = null;
                if (UserId.HasValue)
                {
                    preUser = await _userService.GetPreUser(UserId.Value, AuthCode);
                }
                
                // This branch is also reached when the link carried no user ID at all.
                if (preUser == null)
                {
                    _snackbar.Add(Resources.InviteLinkInvalid, Severity.Error);
                    _navigationManager.NavigateTo("/");
                    return NavigationResult.NavigatedAway;
                }
                
                // No existing account shares the pre-user's email, so _user stays unset and the
                // registration step takes over.
                if (preUser.UserIdMatchedByEmail == null)
                {
                    return NavigationResult.ContinueToNextStep;
                }
                else
                {
                    // An account already uses this email, so the flow is retargeted at it with no
                    // auth code. IsFullUser then becomes true and the login checks below apply.
                    // The invite, referral and pre-company values carry over, but the progress
                    // flags are cleared.
                    ResetFlow(
                        preUser.UserIdMatchedByEmail.Value,
                        null,
                        InvitedToCompanyId,
                        Referral,
                        ReferralCompanyId,
                        PreCompanyId);
                    
                    // Refresh, now that the user ID has changed.
                    _user = await _userService.GetLoggedInUserAsync(forceRefresh: true);
                }
            }
            
            // Manual login - if actually signed in.
            if (IsLoggedInAsCorrectUser(_user))
            {
                return NavigationResult.ContinueToNextStep;
            }
            // When someone else is signed in, they are logged out first so the link's user can
            // sign in.
            if (IsLoggedIn(_user))
            {
                _snackbar.Add(Resources.LoggingOutLogInAsUserWhoReceivedThisLink, Severity.Normal);
                await _authenticationService.Logout();
            }
            
            // Both the logged-out and wrong-user cases end here, going to login with the current
            // relative URL included.
            var currentUrl = _navigationManager.UriWithoutBase();
            _navigationManager.NavigateTo(PageUrls.Login(currentUrl));
            return NavigationResult.NavigatedAway;
        }

        /// <summary>
        /// A pre-user is sent to finish registration, with the state marked as not yet submitted. A
        /// full user passes through.
        /// </summary>
        private Task<NavigationResult> NavigateToRegistrationIfNeeded()
        {
            if (!IsFullUser)
            {
                if (UserId.HasValue)
                {
                    _registrationState.CompletedStep = AccountSetupCompletedStep.NotSubmittedRegistration;
                    _navigationManager.NavigateTo(PageUrls.CompletePreUserRegister(UserId.Value, AuthCode, InvitedToCompanyId, ReferralCompanyId));
                    return Task.FromResult(NavigationResult.NavigatedAway);
                }
            }

            return Task.FromResult(NavigationResult.ContinueToNextStep);
        }

        /// <summary>
        /// This makes sure the user ends up in a company, checked in order: the invited company, a
        /// pending join request, a waiting flag, a claimable pre-company, and then any company at
        /// all.
        /// </summary>
        private async Task<NavigationResult> NavigateToCompanyWizardIfNeeded()
        {
            if (InvitedToCompanyId.HasValue)
            {
                // The user is already a member of the invited company, so nothing is left to join.
                if (UserIsInCompany(InvitedToCompanyId.Value, _user!))
                {
                    return NavigationResult.ContinueToNextStep;
                }

                // A pending join request for the invited company already exists, so the user goes
                // to the requested-to-join page instead of the join wizard.
                if (await UserAlreadyRequestingToJoinCompany(InvitedToCompanyId.Value))
                {
                    _snackbar.Add(Resources.AlreadyPending, Severity.Normal);
                    _navigationManager.NavigateTo(string.Format(PageUrls.OsiInviteSetupFinishedAndRequestedToJoin, HttpUtility.UrlPathEncode(WaitingToJoinCompanyName)));
                    return NavigationResult.NavigatedAway;
                }
                
                _registrationState.CompletedStep = AccountSetupCompletedStep.SubmittedRegistration;
                _navigationManager.NavigateTo(PageUrls.SetupJoinCompany(InvitedToCompanyId.Value, true));
                return NavigationResult.NavigatedAway;
            }

            // A setup page sets this after a join request, which stops the flow at the waiting
            // page instead of the add-company page.
            if (WaitingToJoinCompany)
            {
                _navigationManager.NavigateTo(string.Format(PageUrls.OsiInviteSetupFinishedAndRequestedToJoin, HttpUtility.UrlPathEncode(WaitingToJoinCompanyName)));
                return NavigationResult.NavigatedAway;
            }
            
            var preCompanies = await _preCompanyService.GetClaimablePreCompanies(_user!.UserId);
            if (preCompanies.PreCompanies.Any())
            {
                _registrationState.CompletedStep = AccountSetupCompletedStep.SubmittedRegistration;
                // A pre-company chosen earlier is kept; otherwise the first claimable one is used.
                PreCompanyId ??= preCompanies.PreCompanies.First().Id;
                _navigationManager.NavigateTo(PageUrls.SetupClaimCompany(PreCompanyId.Value));
                return NavigationResult.NavigatedAway;
            }
                
            // A user without companies is sent to add one only when there is no invite, no pending
            // join and nothing to claim.
            if (!UserHasCompany(_user))
            {
                _registrationState.CompletedStep = AccountSetupCompletedStep.SubmittedRegistration;
                _navigationManager.NavigateTo(PageUrls.SetupAddCompany(true));
                return NavigationResult.NavigatedAway;
            }

            return NavigationResult.ContinueToNextStep;
        }

        /// <summary>
        /// Only users referred by a suggested property or coming from the banner see suggested
        /// properties, and only when the service reports at least one.
        /// </summary>
        private async Task<NavigationResult> NavigateToSuggestedPropertiesIfNeeded()
        {
            if (DoneWithSuggestedProperties)
            {
                return NavigationResult.ContinueToNextStep;
            }
            
            var shouldCheckForProperties = Referral == UserRegistrationReferral.SuggestedProperty || IsFromSuggestedPropertiesBanner;
            if (shouldCheckForProperties)
            {
                // A count of zero turns the check off, so the flow continues.
                shouldCheckForProperties = await _suggestedPropertyService.GetSuggestedPropertiesCount() > 0;
            }
            
            if (shouldCheckForProperties)
            {
                _registrationState.CompletedStep = AccountSetupCompletedStep.HandledCompany;
                _navigationManager.NavigateTo("Setup/SuggestedProperties/Link");
                return NavigationResult.NavigatedAway;
            }
            
            return NavigationResult.ContinueToNextStep;
        }
        
        /// <summary>
        /// The opt-in page is shown to the same referral group only when a monitoring invitation
        /// has to be created.
        /// </summary>
        private Task<NavigationResult> NavigateToOptInUrlIfNeeded()
        {
            if (DoneBiosecurity)
            {
                return Task.FromResult(NavigationResult.ContinueToNextStep);
            }
            
            var shouldCheckOrCreateOptInRequest = Referral == UserRegistrationReferral.SuggestedProperty || IsFromSuggestedPropertiesBanner;
            if (shouldCheckOrCreateOptInRequest)
            {
                var selectedCompanyHasMonitoringCompany = _user!.ActiveCompanyHasMonitoringCompany;
                // A company asking to monitor the active company is reason enough on its own to
                // submit.
                var createInvitationForMonitoringParty = _user.IdOfOsiCompanyRequestingToMonitorActiveCompany != null;
                
                var shouldCreateInvitationForAdmin = false;
                // Banner visitors never get the admin invitation. For others, the user must
                // administer the active company and that company must have a monitoring company.
                // Example: an admin whose company has no monitor and no monitoring request gets
                // false for both, so the flow continues.
                if (!IsFromSuggestedPropertiesBanner)
                {
                    // One more check - the selected company must have somewhere to send its opt-in request to.
                    var validToCreateInvitationForAdmin = _user!.IsCompanyAdmin && selectedCompanyHasMonitoringCompany;
                    
                    shouldCreateInvitationForAdmin = validToCreateInvitationForAdmin;
                }

                var needsToSubmitBiosecurityOptIn = createInvitationForMonitoringParty || shouldCreateInvitationForAdmin;
                if (needsToSubmitBiosecurityOptIn)
                {
                    _navigationManager.NavigateTo("Setup/BiosecurityOpt");
                    return Task.FromResult(NavigationResult.NavigatedAway);
                }
            }
            
            return Task.FromResult(NavigationResult.ContinueToNextStep);
        }
        
        /// <summary>
        /// This step always navigates away. It picks the first match in this order: finished
        /// biosecurity as admin, opt-in sent to admins, suggested properties, company created under
        /// an invite, waiting to join, and otherwise the default company page.
        /// </summary>
        private Task<NavigationResult> NavigateToFinishedPage()
        {
            if (DoneBiosecurity && _user!.IsCompanyAdmin)
            {
                if (OptedInMonitoringCompany)
                {
                    _navigationManager.NavigateTo(PageUrls.OsiInviteSetupFinishedAndOptedIn);
                    return Task.FromResult(NavigationResult.NavigatedAway);
                }

                _navigationManager.NavigateTo(PageUrls.OsiInviteSetupFinishedAndCompanyAdminFinishSetupLater);
                return Task.FromResult(NavigationResult.NavigatedAway);
            }

            if (SentBiosecurityOptInToCompanyAdmins)
            {
                _navigationManager.NavigateTo(PageUrls.OsiInviteSetupFinishedAndContributed);
                return Task.FromResult(NavigationResult.NavigatedAway);
            }
            // Example: with nothing newly approved and nothing unapproved, the page is
            // NoBiosecurity. With unapproved properties left, an admin gets the admin finish-later
            // page and anyone else gets the plain finish-later page. Any newly approved property
            // wins with the contributed page.
            if (DoneWithSuggestedProperties || IsFromSuggestedPropertiesBanner)
            {
                var nextUrl = PageUrls.OsiInviteSetupFinishedAndFinishSetupLater;
                if (AnyNewlyApprovedSuggestedProperties)
                {
                    nextUrl = PageUrls.OsiInviteSetupFinishedAndContributed;
                }
                else if (!AnyUnapprovedSuggestedProperties)
                {
                    nextUrl = PageUrls.OsiInviteSetupFinishedAndNoBiosecurity;
                }
                else if (_user!.IsCompanyAdmin)
                {
                    nextUrl = PageUrls.OsiInviteSetupFinishedAndCompanyAdminFinishSetupLater;
                }
                
                _navigationManager.NavigateTo(nextUrl);
                return Task.FromResult(NavigationResult.NavigatedAway);
            }

            // Without an invited company ID, a created company falls through to the later checks.
            if (CreatedCompany)
            {
                if (InvitedToCompanyId.HasValue)
                {
                    _navigationManager.NavigateTo(string.Format("Setup/Finished/CompanyCreated/{0}/", InvitedToCompanyId.Value));
                    return Task.FromResult(NavigationResult.NavigatedAway);
                }
            }

            if (WaitingToJoinCompany)
            {
                if (InvitedToCompanyId.HasValue)
                {
                    // The join request has been approved in the meantime, so the plain company
                    // finished page is shown.
                    if (UserIsInCompany(InvitedToCompanyId.Value, _user!))
                    {
                        _navigationManager.NavigateTo("Setup/Finished/Company/");
                        return Task.FromResult(NavigationResult.NavigatedAway);
                    }
                }
                
                _navigationManager.NavigateTo(string.Format(PageUrls.OsiInviteSetupFinishedAndRequestedToJoin, HttpUtility.UrlPathEncode(WaitingToJoinCompanyName)));
                return Task.FromResult(NavigationResult.NavigatedAway);
            }
            
            _navigationManager.NavigateTo("Setup/Finished/Company/");
            return Task.FromResult(NavigationResult.NavigatedAway);
        }
        
        private bool IsLoggedIn(UserInfoDto? user) => user != null;

        private bool IsLoggedInAsCorrectUser(UserInfoDto? user)
        {
            // With no expected user ID, any logged-in user counts as correct. Being logged out never does.
            return user != null && (!UserId.HasValue || user.UserId == UserId);
        }

        /// <summary>
        /// The user must not be null; callers pass _user with !.
        /// </summary>
        private bool UserIsInCompany(long companyId, UserInfoDto user)
        {
            return user.Companies.Any(c => c.Id == companyId);
        }

        private async Task<bool> UserAlreadyRequestingToJoinCompany(long companyId)
        {
            // The server is asked whether a pending membership exists for the company; no user ID
            // is passed.
            return await _companyService.MembershipExists(companyId, CompanyMembershipStatus.PendingApproval);
        }
        
        /// <summary>
        /// A null user or a null company list both count as having no company.
        /// </summary>
        private bool UserHasCompany(UserInfoDto? user) => user?.Companies?.Any() ?? false;
    }
}
