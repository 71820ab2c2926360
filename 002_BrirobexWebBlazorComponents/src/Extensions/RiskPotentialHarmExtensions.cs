/*
 * Gives the localized example text for each potential-harm level, read from the resource class.
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class RiskPotentialHarmExtensions
{
    public static string GetPotentialHarmExample(this RiskPotentialHarm riskPotentialHarm)
    {
        // Undetermined has no example and throws, as does any unnamed value, so callers must pass
        // a determined level.
        return riskPotentialHarm switch
        {
            RiskPotentialHarm.Insignificant => Resource.RiskPotentialHarmInsignificantEg,
            RiskPotentialHarm.Minor => Resource.RiskPotentialHarmMinorEg,
            RiskPotentialHarm.Moderate => Resource.RiskPotentialHarmModerateEg,
            RiskPotentialHarm.Major => Resource.RiskPotentialHarmMajorEg,
            RiskPotentialHarm.Extreme => Resource.RiskPotentialHarmExtremeEg,
            RiskPotentialHarm.Undetermined => throw new ArgumentOutOfRangeException(nameof(riskPotentialHarm)),
            _ => throw new ArgumentOutOfRangeException(nameof(riskPotentialHarm))
        };
    }
}
