/*
 * Describes an incident linked to a task: its id, title, link, status and a HasUserAccess flag,
 * plus incident type and injury type lists, each with a free-text Other field beside it and two
 * more free-text type fields.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;

namespace Portable.Dtos.Tasks;

public class LinkedIncidentDto
{
    public long IncidentId { get; set; }
    public string Title { get; set; }
    public string Url { get; set; }
    public bool HasUserAccess { get; set; }
    public IncidentStatus Status { get; set; }
    public List<IncidentType> IncidentTypes { get; set; }
    public string OtherIncidentType { get; set; }
    public List<IncidentInjuryType> InjuryTypes { get; set; }
    public string OtherInjuryType { get; set; }
    public string EquipmentOrAssetType { get; set; }
    public string VehicleType { get; set; }
}
