/*
 * The full form of a task: creator, company, visibility, assignees, images and files, property,
 * location, dates, colour, checklists, follow-up actions, template, linked incidents and risk, and
 * a recurring schedule. Each Has...Field flag is a separate boolean from the value it names, so a
 * value can be set while its flag is false; this class enforces no link between them.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Portable.Dtos.Tasks;

public class TaskDto
{
    public long Id { get; set; }
    public UserProfileDto Creator { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public long? CompanyId { get; set; }
    public string CompanyName { get; set; }
    public TaskVisibility Visibility { get; set; }
    public bool IsVisibilityEditable { get; set; }
    public TaskStatus Status { get; set; }
    public List<UserProfileDto> Assignees { get; set; }
    public List<ImageDto> Images { get; set; }
    public List<FileInfoDto> Files { get; set; }
    public PropertyTextDto Property { get; set; }
    public LocationDto Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    /// <summary>
    /// Unlike the nullable DueDateUtc, CreatedUtc always has a value and reads as DateTime.MinValue
    /// when unset.
    /// </summary>
    public DateTime CreatedUtc { get; set; }
    public string Color { get; set; }
    public bool HasColorField { get; set; }
    public bool HasLocationField { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasVisibilityField { get; set; }
    public List<ChecklistDto> Checklists { get; set; }
    public ChecklistDto FollowUpActions { get; set; }
    public long? TemplateId { get; set; }
    public string TemplateName { get; set; }
    /// <summary>
    /// CanDelete, IsVisibilityEditable and CanAccessLinkedRisk are plain flags filled in by whoever
    /// builds the object; nothing here checks them.
    /// </summary>
    public bool CanDelete { get; set; }
    public List<LinkedIncidentDto> LinkedIncidents { get; set; }
    public string LinkedRiskUrl { get; set; }
    public bool CanAccessLinkedRisk { get; set; }
    public TaskRecurringScheduleDto RecurringSchedule { get; set; }
}
