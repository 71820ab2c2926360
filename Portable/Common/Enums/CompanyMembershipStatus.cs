namespace BriroBex.Portable.Common.Enums;

public enum CompanyMembershipStatus
{
    Active,
    Invited,
    PendingApproval,
    // A request to join waits for an admin's approval: the set-up flow reads it as PendingApproval.
    RequestedToJoin = PendingApproval
}
