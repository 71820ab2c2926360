/*
 * IsCompleted matches the Completed value. Complete and Enabled are aliases of that value, so they
 * match too.
 */
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace BriroBex.Portable.Common.EnumExtensions;

public static class TaskStatusExtensions
{
    public static bool IsCompleted(this TaskStatus status) => status is TaskStatus.Completed or TaskStatus.Complete;
}
