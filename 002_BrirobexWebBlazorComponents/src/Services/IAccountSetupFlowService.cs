/*
 * Holds the state of a multi-step account setup. It records who is signing up, which company
 * invited them or was created, and which suggested-property, biosecurity and monitoring steps are
 * done or pending. ResetFlow takes the user, auth code and company to start from.
 * ResetFlowProgress takes only an optional referral company id.
 */
using BriroBex.Portable.Common.Enums;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;
public interface IAccountSetupFlowService
{
    long? UserId { get; set; }
    string AuthCode { get; set; }
    long? InvitedToCompanyId { get; set; }
    long? PreCompanyId { get; set; }
    UserRegistrationReferral Referral { get; set; }
    bool IsFromSuggestedPropertiesBanner { get; set; }
    string? WaitingToJoinCompanyName { get; set; }
    bool CreatedCompany { get; set; }
    bool DoneWithSuggestedProperties { get; set; }
    bool AnyNewlyApprovedSuggestedProperties { get; set; }
    bool AnyUnapprovedSuggestedProperties { get; set; }
    bool SentBiosecurityOptInToCompanyAdmins { get; set; }
    bool DoneBiosecurity { get; set; }
    bool OptedInMonitoringCompany { get; set; }
    bool AnyUnapprovedMonitoringCompanies { get; set; }

    /// <summary>
    /// Referral defaults to Organic, and the referral and pre-company ids default to null.
    /// </summary>
    void ResetFlow(long userId, string authCode, long? companyId, UserRegistrationReferral referral = UserRegistrationReferral.Organic, long? referralCompanyId = null, long? preCompanyId = null);

    void ResetFlowProgress(long? referralCompanyId = null);

    /// <summary>
    /// Navigate to the next part of the account set up flow based on the state of the page
    /// </summary>
    Task NavigateToNextUrl();

    Task<bool> WillGoToBiosecurityRecording();
}
