/*
 * A task template with owner ids, name, description, colour, visibility, the same Has...Field
 * flags as TaskDto and checklist templates whose items are plain strings. Id is nullable but
 * CreatorId is not, so an unset creator reads as 0.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;

namespace Portable.Dtos.Tasks;

public class TaskTemplateDto
{
    public long? Id { get; set; }
    public long CreatorId { get; set; }
    public long? CompanyId { get; set; }
    public string CompanyName { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Color { get; set; }
    public TaskVisibility Visibility { get; set; }
    public bool HasColorField { get; set; }
    public bool HasDueDateField { get; set; }
    public bool HasVisibilityField { get; set; }
    public bool HasPropertyField { get; set; }
    public bool HasLocationField { get; set; }
    public List<ChecklistTemplateDto> Checklists { get; set; }
}
