namespace BriroBex.Portable.Common.Enums;

public enum CompanyMembershipStatus
{
    Active,
    Invited,
    PendingApproval,
    RequestedToJoin
}
