/*
 * Read access to a stored task, with its id, reporter, property and template name. Most members
 * are get-only, but Visibility, the Has...Field flags, Checklists and TemplateName can also be
 * set.
 */
using Brirobex.WebBlazor.Components.Models.Checklists;
using BriroBex.Portable.Common.DataEnums.Tasks;
using Portable.Dtos;
using Portable.Dtos.Properties;
using System;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

public interface IReadableTask
{
    long Id { get; }
    string PropertyName { get; }
    PropertyTextDto Property { get; }
    UserProfileModel Reporter { get; }
    string Title { get; }
    string Description { get; }
    TaskVisibility Visibility { get; set; }
    /// <summary>
    /// Fully qualified because this file declares no alias for TaskStatus.
    /// </summary>
    BriroBex.Portable.Common.Enums.Tasks.TaskStatus Status { get; }
    List<UserProfileModel> Assignees { get; }
    ImageList Images { get; }
    LocationDto Location { get; }
    /// <summary>
    /// Nullable, so a task may have no due date.
    /// </summary>
    DateTime? DueDateUtc { get; }
    DateTime CreatedUtc { get; }
    string Color { get; }
    bool HasPropertyField { get; set; }
    bool HasDueDateField { get; set; }
    bool HasLocationField { get; set; }
    bool HasColorField { get; set; }
    bool HasVisibilityField { get; set; }
    List<ChecklistModel> Checklists { get; set; }
    string TemplateName { get; set; }
}
