using MudBlazor;
using BriroBex.Portable.Common.Enums.Tasks;
using Brirobex.WebBlazor.Components.Extensions;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.Tasks;
using Portable.Dtos.User;
using System;
using System.Collections.Generic;
using System.Linq;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

/// <summary>
/// Filter criteria for selecting tasks.
/// </summary>
public class TasksFilterModel
{
    /// <summary>
    /// List of selected filter names.
    /// </summary>
    internal List<TasksFilterOptions> AppliedFilters { get; private set; } = [];

    /// <summary>
    /// Free text search on task title and description.
    /// </summary>
    public string? SearchText { get; set; }

    /// <summary>
    /// List of properties to filter by.
    /// </summary>
    public List<PropertyTextDto> Properties { get; set; } = [];

    /// <summary>
    /// List of assignees to filter by.
    /// </summary>
    public List<UserProfileDto> Assignees { get; set; } = [];

    /// <summary>
    /// Filter by when tasks are due.
    /// </summary>
    public TasksDueDateFilter? DueDate { get; set; }

    /// <summary>
    /// Filter by tasks due after this date.
    /// </summary>
    public DateTime? DueAfter { get; set; }

    /// <summary>
    /// Filter by tasks due before this date.
    /// </summary>
    public DateTime? DueBefore { get; set; }

    /// <summary>
    /// Filter by statuses.
    /// </summary>
    public List<TaskStatus> Statuses { get; set; } = [];

    /// <summary>
    /// Filter by visibilities.
    /// </summary>
    public List<BriroBex.Portable.Common.DataEnums.Tasks.TaskVisibility> Visibilities { get; set; } = [];

    /// <summary>
    /// Filter by tasks created in this date range.
    /// </summary>
    public DateRange CreatedInRange { get; set; } = new DateRange();

    /// <summary>
    /// Filter by tasks owned by selected companies.
    /// </summary>
    public List<CompanyNameDto> OwningCompanies { get; set; } = [];

    /// <summary>
    /// Filter by tasks created by selected users.
    /// </summary>
    public List<UserProfileDto> Creators { get; set; } = [];

    /// <summary>
    /// Sorting criteria.
    /// </summary>
    public TaskSortDto SortDto { get; set; } = new TaskSortDto();

    /// <summary>
    /// Quick filters shown as removable badges in the filter bar; each is off until set.
    /// </summary>
    public bool HideCompletedTasks { get; set; }
    public bool AssignedToSelf { get; set; }
    public bool OverdueTasksOnly { get; set; }
    public bool HasNoDueDate { get; set; }
    public bool IsAssignedToEveryone { get; set; }
    public bool IncludeArchivedTasks { get; set; }

    /// <summary>
    /// Reset filtering options.
    /// </summary>
    public void Reset()
    {
        // Clears every filter.
        SearchText = null;
        DueAfter = null;
        DueBefore = null;
        Properties.Clear();
        Assignees.Clear();
        DueDate = null;
        Visibilities.Clear();
        CreatedInRange = new DateRange();
        Statuses.Clear();
        OwningCompanies.Clear();
        Creators.Clear();
        SortDto = new TaskSortDto();

        // Must run after the fields are cleared so AppliedFilters is rebuilt from the empty state.
        UpdateAppliedFilters();
    }

    /// <summary>
    /// Converts to a Dto for sending to a back-end service. Note that any required default values must be applied
    /// at this point, and that all values are sent.
    /// </summary>
    /// <returns>The Dto.</returns>
    public TasksFilterDto ToDto() => new()
    {
        SearchText = SearchText?.Trim(),
        PropertyIds = Properties.Select(p => p.Id).ToList(),
        AssigneeIds = Assignees.Select(a => a.UserId).ToList(),
        DueDate = DueDate,
        Statuses = Statuses,
        CreatedAfterUtc = CreatedInRange.Start?.ToUniversalTime(),
        CreatedBeforeUtc = CreatedInRange.End?.ToUniversalTime(),
        OwningCompanyIds = OwningCompanies.Select(c => c.Id).ToList(),
        CreatorIds = Creators.Select(c => c.UserId).ToList(),
        Visibilities = Visibilities,
        DueAfterUtc = DueAfter?.ToUniversalTime(),
        DueBeforeUtc = DueBefore?.ToUniversalTime(),
        SortDto = SortDto
    };

    /// <summary>
    /// Clears only the field or fields behind one option and leaves AppliedFilters as it is; call
    /// UpdateAppliedFilters afterwards to refresh it.
    /// </summary>
    internal void ClearFilterOption(TasksFilterOptions option)
    {
        switch (option)
        {
            case TasksFilterOptions.Property:
                Properties.Clear();
                break;
            case TasksFilterOptions.Assignee:
                Assignees.Clear();
                break;
            // DueAfter and DueBefore are cleared with DueDate, so removing the due date option
            // drops any custom due range as well.
            case TasksFilterOptions.DueDate:
                DueDate = null;
                DueAfter = null;
                DueBefore = null;
                break;
            case TasksFilterOptions.Status:
                Statuses.Clear();
                break;
            case TasksFilterOptions.Visibility:
                Visibilities.Clear();
                break;
            case TasksFilterOptions.Company:
                OwningCompanies.Clear();
                break;
            case TasksFilterOptions.Creator:
                Creators.Clear();
                break;
            // These two options clear one end of the creation date range each; the other end keeps
            // its value.
            case TasksFilterOptions.LeaseStart:
                CreatedInRange.Start = null;
                break;
            case TasksFilterOptions.LeaseEnd:
                CreatedInRange.End = null;
                break;
            case TasksFilterOptions.Search:
                SearchText = null;
                break;
            case TasksFilterOptions.CreationDate:
                CreatedInRange = new DateRange();
                break;
            // Options with no case here change nothing.
            default: break;
        }
    }

    /// <summary>
    /// Rebuilds the list from scratch, so each option appears at most once and only while its
    /// filter holds a value.
    /// </summary>
    internal void UpdateAppliedFilters()
    {
        // A new list is assigned rather than cleared, so a list read earlier from AppliedFilters
        // keeps its old contents.
        AppliedFilters = [];

        if (!string.IsNullOrWhiteSpace(SearchText))
        {
            AppliedFilters.Add(TasksFilterOptions.Search);
        }
        if (Statuses.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Status);
        }
        // Only DueDate is checked; DueAfter or DueBefore set on their own do not add the DueDate
        // option.
        if (DueDate != null)
        {
            AppliedFilters.Add(TasksFilterOptions.DueDate);
        }
        if (Properties.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Property);
        }
        if (Assignees.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Assignee);
        }
        if (OwningCompanies.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Company);
        }
        if (Visibilities.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Visibility);
        }
        if (Creators.Any())
        {
            AppliedFilters.Add(TasksFilterOptions.Creator);
        }
        // Either end of the creation range being set is enough; both ends map to the single
        // CreationDate option.
        if (CreatedInRange.End != null || CreatedInRange.Start != null)
        {
            AppliedFilters.Add(TasksFilterOptions.CreationDate);
        }
    }
}
