/*
 * Error codes whose Description holds the message shown to the user. GetLocalizedDescription
 * returns that text. None's Description is an empty string, not a missing attribute, so None gives
 * an empty message instead of falling back to its name.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// Values are numbered from 0 in declared order, so inserting a member renumbers every later one.
/// That matters wherever the numbers, not the names, are stored or exchanged.
/// </summary>
public enum ErrorCode
{
    [Description("")]
    None,
    [Description("Something went wrong. Please try again.")]
    Unknown,
    [Description("Something went wrong on our side. Please try again later.")]
    GeneralServerError,
    [Description("The server gave an unexpected response. Please try again.")]
    UnexpectedResponseCode,
    [Description("Please log in to continue.")]
    Unauthorized,
    [Description("You do not have access to this.")]
    Forbidden,
    [Description("Too many requests. Please wait a moment and try again.")]
    RateLimitHit,
    [Description("Please try again later.")]
    TryAgainLaterError,
    [Description("The maximum number of attempts has been reached.")]
    MaxNumberOfAttemptsReached,
    /// <summary>
    /// SsoUserCancelled shows the same text as SsoError.UserCancel and SsoError.ExecutionCanceled.
    /// </summary>
    [Description("Signing in with this provider failed.")]
    SsoLoginFailed,
    [Description("Signing in was cancelled.")]
    SsoUserCancelled,
    [Description("This sign-in does not match your account.")]
    ClientIdentityMismatch,
    [Description("This access code has expired.")]
    AccessCodeExpired,
    [Description("This access code has already been used.")]
    AccessCodeUsed,
    [Description("No access code was found.")]
    NoAccessCodeFound,
    /// <summary>
    /// These messages are plain text with no format placeholders, unlike the descriptions of
    /// SuggestedPropertyReasonType.
    /// </summary>
    [Description("This device has been blocked.")]
    DeviceHasBeenBlockedByBriroBex,
    [Description("Please enter a valid email address.")]
    InvalidEmailAddress,
    [Description("Please select an option.")]
    PleaseSelectAnOption,
    [Description("The file is too large.")]
    FileSizeTooLarge,
    [Description("This company name is already taken.")]
    CompanyNameNotAvailable,
    [Description("The VAT number could not be removed.")]
    CompanyVatNumberRemoveTaxFailure,
    [Description("The company document limit has been reached.")]
    CompanyDocumentLimitReached,
    [Description("You must be a company admin to view this page.")]
    MustBeCompanyAdminToViewPage,
    [Description("A trial needs an active company.")]
    StartTrialFailedNoActiveCompany,
    /// <summary>
    /// PropertyNotFound and PropertyDoesNotExist are separate values with different messages, so a
    /// check for one does not catch the other.
    /// </summary>
    [Description("The property was not found.")]
    PropertyNotFound,
    [Description("The property does not exist.")]
    PropertyDoesNotExist,
    [Description("This property team already exists.")]
    PropertyTeamAlreadyExists,
    [Description("A team with this name already exists.")]
    TeamNameAlreadyExists,
    [Description("This contractor already exists.")]
    ContractorAlreadyExists,
    [Description("The SMS invite could not be sent.")]
    FailedSmsInvite,
    [Description("The email or password is incorrect.")]
    InvalidLoginAttempt,
    /// <summary>
    /// NotFound is the general not-found message, separate from the property-specific ones above.
    /// </summary>
    [Description("This could not be found.")]
    NotFound
}
