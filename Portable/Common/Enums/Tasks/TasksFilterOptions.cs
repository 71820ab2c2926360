namespace BriroBex.Portable.Common.Enums.Tasks;

/// <summary>
/// The parts of the task filter that can be set, each shown as a removable chip when applied.
/// </summary>
public enum TasksFilterOptions
{
    Search,
    Status,
    DueDate,
    Property,
    Assignee,
    Company,
    Visibility,
    Creator,
    CreationDate,
    LeaseStart,
    LeaseEnd,
    HideCompletedTasks,
    AssignedToSelf
}
