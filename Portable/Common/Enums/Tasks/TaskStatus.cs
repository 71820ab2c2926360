namespace BriroBex.Portable.Common.Enums.Tasks;

public enum TaskStatus
{
    Undefined,
    Draft,
    New,
    NotStarted,
    ToDo,
    Pending,
    Active,
    Enabled,
    Disabled,
    Submitted,
    Incomplete,
    Complete,
    Completed,
    Archived,
    Removed
}
