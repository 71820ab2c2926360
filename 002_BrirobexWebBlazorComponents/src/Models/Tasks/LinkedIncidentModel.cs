/*
 * Describes an incident linked to a task, with an access flag, a status, and the type fields it
 * exposes through IIncidentDataForLocalizedTitle. IncidentTypes and InjuryTypes start null and
 * must be assigned before use.
 */
using BriroBex.Portable.Common.Enums.Incidents;
using BriroBex.Portable.Common.Interfaces;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

public class LinkedIncidentModel : IIncidentDataForLocalizedTitle
{
    public long IncidentId { get; set; }
    public string? Url { get; set; }
    public string? Title { get; set; }
    public bool HasUserAccess { get; set; }
    public IncidentStatus Status { get; set; }
    public List<IncidentType> IncidentTypes { get; set; } = null!;
    public string? OtherIncidentType { get; set; }
    public List<IncidentInjuryType> InjuryTypes { get; set; } = null!;
    public string? OtherInjuryType { get; set; }
    public string? EquipmentOrAssetType { get; set; }
    public string? VehicleType { get; set; }
}
