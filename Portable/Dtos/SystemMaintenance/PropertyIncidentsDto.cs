/*
 * Wraps a list of incidents that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class PropertyIncidentsDto
{
    public List<IncidentForSystemMaintenanceDto> PropertyIncidents { get; set; } = new();
}
