/*
 * Registration referral sources. NotSet is 0 and the default, separate from Unknown, which is 1.
 */
namespace BriroBex.Portable.Common.Enums;

public enum UserRegistrationReferral
{
    NotSet,
    Unknown,
    Organic,
    EmailInvite,
    AcceptEmployeeInvitation,
    AcceptShareAgreement,
    AdministratedAccount,
    OSISiteInvite,
    SuggestedProperty,
    CompleteAccount,
    CompleteRecording,
    CompleteProperty
}
