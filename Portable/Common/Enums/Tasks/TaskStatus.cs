using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Tasks;

/// <summary>
/// A task is to do, completed or archived (the shared task page labels exactly these and Undefined). The other
/// names are the ones the pages use for the same states: the list's Pending/Archived, the edit page's
/// NotStarted/Removed, the checklists' New/Incomplete/Complete, the status chip's Disabled/Enabled and a new
/// task's Submitted. A value carries one description, whichever name it is read under.
/// </summary>
public enum TaskStatus
{
    [Description("Undefined")] Undefined = 0,
    [Description("Undefined")] Draft = Undefined,
    [Description("To do")] ToDo = 1,
    [Description("To do")] Pending = ToDo,
    [Description("To do")] NotStarted = ToDo,
    [Description("To do")] New = ToDo,
    [Description("To do")] Incomplete = ToDo,
    [Description("To do")] Submitted = ToDo,
    [Description("To do")] Disabled = ToDo,
    [Description("Completed")] Completed = 2,
    [Description("Completed")] Complete = Completed,
    [Description("Completed")] Enabled = Completed,
    [Description("Archived")] Archived = 3,
    [Description("Archived")] Removed = Archived,
    Active = 4
}
