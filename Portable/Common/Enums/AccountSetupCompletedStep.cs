namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// Steps in the order they are reached, so a later step compares greater.
/// </summary>
public enum AccountSetupCompletedStep
{
    None,
    NotSubmittedRegistration,
    Account,
    SubmittedRegistration,
    CompanyEmailConfirmed,
    Company,
    HandledCompany,
    FindLinkedAccounts,
    Property,
    LinkedAccountsApproved,
    BiosecurityOpt,
    BiosecurityRecording,
    ActivityOptIn,
    Finished,
    Completed
}
