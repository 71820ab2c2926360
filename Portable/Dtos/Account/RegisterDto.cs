/*
 * Carries a sign-up form: names, email, password, phone prefix and number as separate fields, job
 * title, marketing consent, trial flag, referral and a recaptcha response.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Account;

public class RegisterDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string PhonePrefix { get; set; }
    public string PhoneNumber { get; set; }
    public string JobTitle { get; set; }
    public bool AgreedToMarketingEmails { get; set; }
    public bool Trial { get; set; }
    public UserRegistrationReferral Referral { get; set; }
    public string RecaptchaResponse { get; set; }
    public string ProtectedData { get; set; }
}
