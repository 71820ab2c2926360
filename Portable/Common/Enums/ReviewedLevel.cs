/*
 * Review filter levels. All is 0, so a default value is All.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ReviewedLevel
{
    All,
    Reviewed,
    OnlyReviewed,
    OnlyUnreviewed,
    Archived,
    ArchivedOnly,
    OnlyArchived
}
