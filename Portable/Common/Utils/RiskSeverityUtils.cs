using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;

namespace BriroBex.Portable.Common.Utils;

public static class RiskSeverityUtils
{
    /// <summary>
    /// The severity from a five by five risk matrix: likelihood level (1 to 5) times harm level (1 to 5) gives
    /// up to 4 Low, 5 to 9 Medium, 10 to 16 High and 20 or more Critical. Undetermined while either is not
    /// chosen.
    /// </summary>
    public static RiskSeverity CalculateSeverity(RiskLikelihood likelihood, RiskPotentialHarm potentialHarm)
    {
        if (likelihood == RiskLikelihood.Null || potentialHarm == RiskPotentialHarm.Null)
        {
            return RiskSeverity.Undetermined;
        }

        return ((int)likelihood * (int)potentialHarm) switch
        {
            <= 4 => RiskSeverity.Low,
            <= 9 => RiskSeverity.Medium,
            <= 16 => RiskSeverity.High,
            _ => RiskSeverity.Critical
        };
    }
}
