/*
 * One sort column and a direction flag; Descending defaults to false.
 */
using Portable.Dtos.Enums;

namespace Portable.Dtos.Tasks;

public class TaskSortDto
{
    public TasksSortColumn Column { get; set; }
    public bool Descending { get; set; }
}
