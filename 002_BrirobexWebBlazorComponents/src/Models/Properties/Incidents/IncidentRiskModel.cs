/*
 * Links an incident to a risk; with no Equals override, instances compare by reference in
 * IncidentModel's SequenceEqual check.
 */
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Brirobex.WebBlazor.Components.Models.Properties.Incidents;

public class IncidentRiskModel
{
    public long Id { get; set; }
    public long? IncidentId { get; set; }
    public long? RiskId { get; set; }
    public string? RiskTitle { get; set; }
    public RiskType? RiskType { get; set; }
    public bool IsNew { get; set; }
}
