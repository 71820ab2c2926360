namespace BriroBex.Portable.Common.Enums;

public enum CompanyMembershipDisplayStatus
{
    Active,
    Inactive,
    Invited,
    Inviting,
    Requesting,
    Pending,
    Declined
}
