/*
 * Kinds of edit, from Reported through to ReminderSent.
 */
namespace Portable.Dtos.Enums;

public enum EditType
{
    Reported,
    Approve,
    Archived,
    Unarchived,
    Deleted,
    ReminderSent,
}
