/*
 * Lists incident ids to delete; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class PropertyIncidentsToDeleteDto
{
    public List<long> IncidentIds { get; set; } = new();
}
