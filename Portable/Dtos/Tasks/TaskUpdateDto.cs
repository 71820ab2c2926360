/*
 * Values for changing a task. Images and files are given as changes: images to add, to update and
 * to delete by id, and files added or removed by id. The other fields are given as values. It has
 * no CompanyId, TemplateId or Has...Field flags, and it uses LocationDto where TaskCreateDto uses
 * a GeoJSON Point.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Images;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class TaskUpdateDto
{
    public string Title { get; set; }
    public string Description { get; set; }
    public long? PropertyId { get; set; }
    public TaskVisibility Visibility { get; set; }
    public TaskStatus Status { get; set; }
    public List<long> AssigneeIds { get; set; }
    public List<ImageToAddDto> ImagesToAdd { get; set; }
    public List<ImageToUpdateDto> ImagesToUpdate { get; set; }
    public List<long> ImagesToDelete { get; set; }
    public List<FileUploadDto> AddedFiles { get; set; }
    public List<long> RemovedFileIds { get; set; }
    public LocationDto Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    public DateTime CreatedUtc { get; set; }
    public string Color { get; set; }
    public List<ChecklistDto> Checklists { get; set; }
    public ChecklistDto FollowUpActions { get; set; }
    public TaskRecurringScheduleDto RecurringSchedule { get; set; }
    /// <summary>
    /// A separate boolean beside RecurringSchedule, false unless set, so the two have to be read
    /// together.
    /// </summary>
    public bool UpdateRecurringSchedule { get; set; }
}
