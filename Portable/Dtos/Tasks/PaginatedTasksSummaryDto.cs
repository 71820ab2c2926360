/*
 * One page of TaskSummaryDto items; Total is set apart from Items, so it need not equal
 * Items.Count.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Interfaces;

namespace Portable.Dtos.Tasks;

public class PaginatedTasksSummaryDto : IBatch<TaskSummaryDto>
{
    public List<TaskSummaryDto> Items { get; set; }
    public int Total { get; set; }
}
