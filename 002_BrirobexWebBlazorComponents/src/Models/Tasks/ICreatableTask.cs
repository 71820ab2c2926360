/*
 * Fields needed to create a task: the property it belongs to, assignees, images, files, location,
 * due date, colour, checklists and recurring schedule. The Has...Field flags pair by name with the
 * Property, DueDateUtc, Location, Color and Visibility fields. Unlike IEditableTask, it carries
 * CompanyId, TemplateId, ConvertedCheckboxId and ActionType.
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

public interface ICreatableTask
{
    public PropertyTextDto Property { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public TaskVisibility Visibility { get; set; }
    /// <summary>
    /// Through the using alias, TaskStatus here is the BriroBex enum, not
    /// System.Threading.Tasks.TaskStatus.
    /// </summary>
    public TaskStatus Status { get; set; }
    public List<UserProfileModel> Assignees { get; set; }
    public ImageList Images { get; set; }
    public TrackedCollection<FileModel> Files { get; set; }
    public LocationDto Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    public string Color { get; set; }
    public long? CompanyId { get; set; }
    public long? TemplateId { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasLocationField { get; set; }
    public bool HasColorField { get; set; }
    public bool HasVisibilityField { get; set; }
    public List<ChecklistModel> Checklists { get; set; }
    public ChecklistModel FollowUpActions { get; set; }
    public long? ConvertedCheckboxId { get; set; }
    public TaskConversionActionType ActionType { get; set; }
    public TaskRecurringScheduleModel RecurringSchedule { get; set; }
}
