/*
 * Summarises an incident for maintenance: id, title, description, affected person, and its
 * incident types in a list that starts empty.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;

namespace Portable.Dtos.SystemMaintenance;

public class IncidentForSystemMaintenanceDto
{
    public long Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string AffectedPersonName { get; set; }
    public List<IncidentType> IncidentTypes { get; set; } = new();
}
