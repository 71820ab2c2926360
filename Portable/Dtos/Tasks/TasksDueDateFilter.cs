/*
 * Seven due-date choices numbered 0 to 6 in order, so Overdue is the default value.
 */
namespace Portable.Dtos.Tasks;

public enum TasksDueDateFilter
{
    Overdue,
    Today,
    Tomorrow,
    Week,
    Month,
    OnOrBefore,
    OnOrAfter
}
