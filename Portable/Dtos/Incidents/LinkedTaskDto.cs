/*
 * Carries a task linked to an incident, with its status and whether the user may edit it; the
 * alias pins TaskStatus to the project's task enum.
 */
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Incidents;

public class LinkedTaskDto
{
    public long TaskId { get; set; }
    public string Name { get; set; }
    public TaskStatus TaskStatus { get; set; }
    public bool HasEditPermission { get; set; }
}
