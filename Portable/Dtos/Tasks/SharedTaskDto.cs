/*
 * Carries a task's details with its reporter, assignees, images, place and checklists. Compared
 * with TaskDto it names a Reporter rather than a Creator and adds PropertyLocation. It leaves out
 * the company, the visibility value, files, follow-up actions, linked incidents and the recurring
 * schedule.
 */
using System;
using System.Collections.Generic;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class SharedTaskDto
{
    public long Id { get; set; }
    public UserProfileDto Reporter { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public TaskStatus Status { get; set; }
    public List<UserProfileDto> Assignees { get; set; }
    public List<ImageDto> Images { get; set; }
    public PropertyTextDto Property { get; set; }
    public PropertyLocationDto PropertyLocation { get; set; }
    public LocationDto Location { get; set; }
    /// <summary>
    /// DueDateUtc may be null. CreatedUtc is a plain DateTime and reads as DateTime.MinValue when
    /// it is not set.
    /// </summary>
    public DateTime? DueDateUtc { get; set; }
    public DateTime CreatedUtc { get; set; }
    public string Color { get; set; }
    public bool HasColorField { get; set; }
    public bool HasLocationField { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasVisibilityField { get; set; }
    public bool IsVisibilityEditable { get; set; }
    public List<ChecklistDto> Checklists { get; set; }
    public long? TemplateId { get; set; }
}
