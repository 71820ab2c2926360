/*
 * Links a risk to an incident by optional ids, with the risk's title and an optional risk type.
 */
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Portable.Dtos.Incidents;

public class IncidentRiskDto
{
    public long Id { get; set; }
    public long? IncidentId { get; set; }
    public long? RiskId { get; set; }
    public string RiskTitle { get; set; }
    public RiskType? RiskType { get; set; }
}
