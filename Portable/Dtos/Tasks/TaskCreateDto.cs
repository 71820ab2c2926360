/*
 * Gathers the values for a task to be created. Beside the fields it shares with TaskDto, it
 * carries images and files to upload, an optional company, property and template, checklists,
 * follow-up actions, an optional recurring schedule and the converted-checkbox fields. Assignees
 * are given as ids here, not as profiles.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums.Tasks;
using GeoJSON.Net.Geometry;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Images;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class TaskCreateDto
{
    public string Title { get; set; }
    public string Description { get; set; }
    public long? CompanyId { get; set; }
    public long? PropertyId { get; set; }
    public TaskVisibility Visibility { get; set; }
    public TaskStatus Status { get; set; }
    public List<long> AssigneeIds { get; set; }
    public List<ImageToAddDto> ImagesToAdd { get; set; }
    public List<FileUploadDto> AddedFiles { get; set; }
    /// <summary>
    /// A GeoJSON.Net Point, whereas TaskDto and TaskUpdateDto use LocationDto, so moving a location
    /// between these types needs a conversion.
    /// </summary>
    public Point Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    public string Color { get; set; }
    public long? TemplateId { get; set; }
    public bool HasColorField { get; set; }
    public bool HasLocationField { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasVisibilityField { get; set; }
    public List<ChecklistDto> Checklists { get; set; }
    public ChecklistDto FollowUpActions { get; set; }
    public long? ConvertedCheckboxId { get; set; }
    /// <summary>
    /// A non-nullable enum, so it holds the enum's zero value when the sender leaves it out.
    /// </summary>
    public TaskConversionActionType ActionType { get; set; }
    public TaskRecurringScheduleDto RecurringSchedule { get; set; }
}
