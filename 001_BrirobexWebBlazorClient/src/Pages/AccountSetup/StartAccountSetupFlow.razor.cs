/*
 * Entry point for the account setup flow, reached either for an existing user or, with an auth
 * code, for a pre-user. It parses the referral query value and records a registration-started
 * analytics event for the four invite-style referrals. Then it resets the setup flow service with
 * the route and query values, starts registration state and lets the flow service navigate onward.
 * Tracking is awaited first, so any company switch it makes happens before the flow is reset.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.User;
using Portable.Dtos.Companies;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup
{
    [Layout(typeof(EmptyAnonymousLayout))]
    [Route("/Setup/User/{UserId:long}")]
    [Route("/Setup/PreUser/{UserId:long}/{AuthCode}")]
    public partial class StartAccountSetupFlow: ComponentBase
    {
        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Inject]
        private IMonitorService MonitorService { get; set; } = default!;

        [Inject]
        private IRegistrationState RegistrationState { get; set; } = default!;

        [Inject]
        private IAnalyticsService AnalyticsService { get; set; } = default!;

        [Inject]
        private IAccountSetupFlowService AccountSetupFlowService { get; set; } = default!;

        #region Parameters

        [Parameter]
        public long UserId { get; set; }

        /// <summary>
        /// Only the PreUser route supplies this value; on the User route it stays null.
        /// </summary>
        [Parameter]
        public string? AuthCode { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "companyId")]
        public long? CompanyId { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "preCompanyId")]
        public long? PreCompanyId { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "referral")]
        public string? Referral { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "referral-company-id")]
        public long? ReferralCompanyId { get; set; }
        #endregion

        #region Lifecycle Methods
        protected override async Task OnInitializedAsync()
        {
            // The parse ignores case. A missing or unrecognised value leaves referral at the
            // enum's default value, while StartRegistration still receives the raw Referral
            // string.
            Enum.TryParse<UserRegistrationReferral>(Referral, true, out var referral);

            await TrackRegistrationStartedIfNeeded(referral);

            AccountSetupFlowService.ResetFlow(UserId, AuthCode, CompanyId, referral, ReferralCompanyId, PreCompanyId);
            RegistrationState.StartRegistration(Referral);
            await AccountSetupFlowService.NavigateToNextUrl();
        }
        #endregion

        #region Helper Methods

        private async Task TrackRegistrationStartedIfNeeded(UserRegistrationReferral referral)
        {
            UserInfoDto? user;
            // Referrals not listed in this switch send no analytics event.
            switch (referral)
            {
                case UserRegistrationReferral.OSISiteInvite:
                    user = await UserService.GetLoggedInUserAsync(forceRefresh: false);
                    // The company switch needs both a referral company id and a signed-in user; if
                    // either is missing, only the event is tracked.
                    if (ReferralCompanyId is not null && user is not null)
                    {
                        Response<SharingCompanyDto?> maybeCompany = await MonitorService
                            .GetMostRelevantSharingCompanyForMonitoringCompanyAndUser(ReferralCompanyId.Value);
                        // Any error in the response skips the switch, and so does a result that
                        // carries no company id.
                        if (!maybeCompany.Errors.Any())
                        {
                            if(maybeCompany.Content?.CompanyId is not null)
                            {
                                await UserService.SetActiveCompanyAsync(maybeCompany.Content.CompanyId.Value);
                                Log.Information("Switched company for osi invite to {CompanyId} for {UserId}", maybeCompany.Content.CompanyId, UserId);
                            }
                        }
                    }
                    // The event is tracked whether or not the company switch happened.
                    await Track(referral);
                    break;
                // These three referrals fall through to a plain tracking call with no company
                // handling.
                case UserRegistrationReferral.EmailInvite:
                case UserRegistrationReferral.AcceptShareAgreement:
                case UserRegistrationReferral.AcceptEmployeeInvitation:
                    await Track(referral);
                    break;
            }
        }

        private async Task Track(UserRegistrationReferral referral)
        {
            // UserId stands for a user or a pre-user, depending on the route. The registration
            // type is always FreeEmail from this page.
            var dto = new TrackRegistrationDto
            {
                UserOrPreUserId = UserId,
                Referral = referral,
                RegistrationType = RegistrationType.FreeEmail,
                ReferralCompanyId = ReferralCompanyId
            };
            await AnalyticsService.TrackRegistrationStarted(dto);
        }

        #endregion
    }
}
