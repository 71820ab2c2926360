/*
 * Lists risk ids to delete; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class PropertyRisksToDeleteDto
{
    public List<long> RisksIds { get; set; } = new();
}
