/*
 * Fields of an existing task that can be changed. Compared with ICreatableTask, it identifies the
 * property only by a nullable PropertyId, adds CreatedUtc, and drops the company, template and
 * conversion fields.
 */
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Portable.Dtos.Properties;
using System;
using System.Collections.Generic;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

public interface IEditableTask
{
    public string Title { get; set; }
    public string Description { get; set; }
    public TaskVisibility Visibility { get; set; }
    /// <summary>
    /// Resolves to the BriroBex TaskStatus through the using alias.
    /// </summary>
    public TaskStatus Status { get; set; }
    public List<UserProfileModel> Assignees { get; set; }
    public ImageList Images { get; set; }
    public TrackedCollection<FileModel> Files { get; set; }
    public LocationDto Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    /// <summary>
    /// Settable here, although IReadableTask exposes it read-only.
    /// </summary>
    public DateTime CreatedUtc { get; set; }
    public string Color { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasLocationField { get; set; }
    public bool HasColorField { get; set; }
    public bool HasVisibilityField { get; set; }
    public List<ChecklistModel> Checklists { get; set; }
    public ChecklistModel FollowUpActions { get; set; }
    /// <summary>
    /// Nullable, so a task can be held with no property id.
    /// </summary>
    public long? PropertyId { get; set; }
    public TaskRecurringScheduleModel RecurringSchedule { get; set; }
}
