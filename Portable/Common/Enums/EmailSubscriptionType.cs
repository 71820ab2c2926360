/*
 * Kinds of email a user can opt out of through UpdateEmailSubscriptionDto.
 */
namespace BriroBex.Portable.Common.Enums;

public enum EmailSubscriptionType
{
    WeeklyReport,
    TaskAssignment
}
