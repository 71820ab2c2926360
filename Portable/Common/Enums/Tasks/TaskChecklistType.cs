/*
 * Task checklist item kinds, numbered 0 Checklist to 11 LinkedTasks in declared order.
 */
namespace BriroBex.Portable.Common.Enums.Tasks;

public enum TaskChecklistType
{
    Checklist,
    Checkbox,
    Subtask,
    CreateTask,
    Template,
    Risk,
    FollowUpActions,
    ConvertedActions,
    ShowConvertedTasks,
    RiskManagementActions,
    RiskConvertedActions,
    LinkedTasks
}
