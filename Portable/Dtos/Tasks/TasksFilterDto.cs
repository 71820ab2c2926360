/*
 * Holds the criteria, sort and paging for a task query: id, status and visibility lists, a
 * due-date choice with optional bounds, creation bounds, a sort, ThenByTitle, Skip and Take. The
 * lists are null unless set, unlike those of TaskFilterOptionsDto. Take is nullable, while Skip
 * defaults to 0.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class TasksFilterDto
{
    public string SearchText { get; set; }
    public List<long> PropertyIds { get; set; }
    public List<long> AssigneeIds { get; set; }
    public List<long> CreatorIds { get; set; }
    public List<long> OwningCompanyIds { get; set; }
    public List<TaskStatus> Statuses { get; set; }
    public List<TaskVisibility> Visibilities { get; set; }
    /// <summary>
    /// Nullable, so leaving out the choice is different from Overdue, which is the zero value of
    /// the enum.
    /// </summary>
    public TasksDueDateFilter? DueDate { get; set; }
    public DateTime? DueAfterUtc { get; set; }
    public DateTime? DueBeforeUtc { get; set; }
    public DateTime? CreatedAfterUtc { get; set; }
    public DateTime? CreatedBeforeUtc { get; set; }
    public TaskSortDto SortDto { get; set; }
    public bool ThenByTitle { get; set; }
    public int Skip { get; set; }
    public int? Take { get; set; }
}
