/*
 * Columns by which the tasks list can be sorted.
 */
namespace Portable.Dtos.Enums;

public enum TasksSortColumn
{
    Title,
    Status,
    DueDate,
    Property,
}
