/*
 * Translates a risk display status into the mitigation state used in filters and into colours for
 * status selects and badges. The two colour maps pair each status with the same-named colour, from
 * Pending with Warning through Eliminated with Success.
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class RiskDisplayStatusExtensions
{
    /// <summary>
    /// Pending has no mitigation state and throws, like any unnamed value; callers must handle
    /// Pending first, as the filter conversion does.
    /// </summary>
    public static RiskMitigationState GetMitigationState(this RiskDisplayStatusEnum status)
    {
        return status switch
        {
            RiskDisplayStatusEnum.Unmitigated => RiskMitigationState.Unmitigated,
            RiskDisplayStatusEnum.Mitigating => RiskMitigationState.Being_Mitigated,
            RiskDisplayStatusEnum.Minimised => RiskMitigationState.Mitigated,
            RiskDisplayStatusEnum.Eliminated => RiskMitigationState.Eliminated,
            RiskDisplayStatusEnum.Pending => throw new ArgumentOutOfRangeException(nameof(status), status, null),
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        };
    }

    /// <summary>
    /// Unlike GetMitigationState, Pending is accepted here and maps to Warning; only values outside
    /// the five named ones throw.
    /// </summary>
    public static StatusSelectColor GetStatusColor(this RiskDisplayStatusEnum riskStatus)
    {
        return riskStatus switch
        {
            RiskDisplayStatusEnum.Pending => StatusSelectColor.Warning,
            RiskDisplayStatusEnum.Unmitigated => StatusSelectColor.Error,
            RiskDisplayStatusEnum.Mitigating => StatusSelectColor.Misc,
            RiskDisplayStatusEnum.Minimised => StatusSelectColor.Info,
            RiskDisplayStatusEnum.Eliminated => StatusSelectColor.Success,
            _ => throw new ArgumentOutOfRangeException(nameof(riskStatus), riskStatus, null)
        };
    }

    public static BadgeColor GetBadgeColor(this RiskDisplayStatusEnum riskStatus)
    {
        return riskStatus switch
        {
            RiskDisplayStatusEnum.Pending => BadgeColor.Warning,
            RiskDisplayStatusEnum.Unmitigated => BadgeColor.Error,
            RiskDisplayStatusEnum.Mitigating => BadgeColor.Misc,
            RiskDisplayStatusEnum.Minimised => BadgeColor.Info,
            RiskDisplayStatusEnum.Eliminated => BadgeColor.Success,
            _ => throw new ArgumentOutOfRangeException(nameof(riskStatus), riskStatus, null)
        };
    }
}
