/*
 * A smaller task record, the item type of PaginatedTasksSummaryDto, with a subset of the TaskDto
 * fields; it has an IsRecurring flag but no RecurringSchedule.
 */
using System;
using System.Collections.Generic;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class TaskSummaryDto
{
    public long Id { get; set; }
    public string Title { get; set; }
    public TaskStatus Status { get; set; }
    public DateTime? DueDateUtc { get; set; }
    public PropertyTextDto Property { get; set; }
    public List<UserProfileDto> Assignees { get; set; }
    public bool IsRecurring { get; set; }
    public bool CanDelete { get; set; }
}
