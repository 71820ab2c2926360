/*
 * Carries the fields for completing a registration: names, phone, job title, password, terms and
 * marketing consent, a referral with an optional referral company id.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Account;

public class CompleteRegistrationDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNumber { get; set; }
    public string JobTitle { get; set; }
    public string Password { get; set; }
    public bool HasAcceptedTermsAndConditions { get; set; }
    public bool AcceptedMarketing { get; set; }
    public UserRegistrationReferral Referral { get; set; }
    public long? ReferralCompanyId { get; set; }
    public string ProtectedData { get; set; }
}
