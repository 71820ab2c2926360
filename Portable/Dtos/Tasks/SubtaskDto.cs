/*
 * Refers to another task by TaskId, with its name, status and a HasEditPermission flag.
 */
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class SubtaskDto
{
    public long TaskId { get; set; }
    public string Name { get; set; }
    public TaskStatus TaskStatus { get; set; }
    public bool HasEditPermission { get; set; }
}
