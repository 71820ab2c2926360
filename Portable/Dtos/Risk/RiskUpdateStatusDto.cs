/*
 * Carries only the new mitigation state for a risk status change.
 */
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Portable.Dtos.Risk;

public class RiskUpdateStatusDto
{
    public RiskMitigationState State { get; set; }
}
