using BriroBex.Portable.Common.DataEnums.Tasks;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

/// <summary>
/// UI model for a task template
/// </summary>
public class TaskTemplateModel
{
    /// <summary>
    /// Null until the template has been saved and given an Id.
    /// </summary>
    public long? Id { get; set; }
    public long CreatorId { get; set; }
    /// <summary>
    /// If no company set, this template is applicable to all companies the user belongs to
    /// </summary>
    public long? CompanyId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Starts empty, so a template with no checklists has an empty list rather than null.
    /// </summary>
    public List<ChecklistTemplateModel> Checklists { get; set; } = [];
    /// <summary>
    /// Indicates whether the UI should display the property field
    /// </summary>
    public bool HasPropertyField { get; set; }
    /// <summary>
    /// Indicates whether the UI should display the due date field
    /// </summary>
    public bool HasDueDateField { get; set; }
    /// <summary>
    /// Indicates whether the UI should display the location field
    /// </summary>
    public bool HasLocationField { get; set; }
    /// <summary>
    /// Indicates whether the UI should display the colour option
    /// </summary>
    public bool HasColorField { get; set; }
    /// <summary>
    /// Indicates whether the UI should display the is public option
    /// </summary>
    public bool HasIsPublicField { get; set; }
    /// <summary>
    /// Default colour for a new template, given as a hex RGB string.
    /// </summary>
    public string Color { get; set; } = "#00A8E1";
    /// <summary>
    /// New templates default to company visibility.
    /// </summary>
    public TaskVisibility Visibility { get; set; } = TaskVisibility.Company;
}

/// <summary>
/// UI model for the checklist section of a task template
/// </summary>
public class ChecklistTemplateModel
{
    public long? Id { get; set; }
    public string? Description { get; set; }
    public List<ChecklistTemplateItemModel> Items { get; set; } = [];
}

/// <summary>
/// UI model for items with a checklist section of a task template
/// </summary>
public class ChecklistTemplateItemModel
{
    public string? Item { get; set; }
}
