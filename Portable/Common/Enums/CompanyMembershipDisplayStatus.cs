namespace BriroBex.Portable.Common.Enums;

public enum CompanyMembershipDisplayStatus
{
    Active,
    Inactive,
    Invited,
    Inviting,
    Declined,
    // The members table reads a join request as Inviting (approve and deny) and Requesting (its chip), and an
    // invite not yet accepted as Invited (the row's resend) and Pending (the edit dialog's resend).
    Requesting = Inviting,
    Pending = Invited
}
