/*
 * Maps a risk severity rating to localized description, recommendation, completion and time-frame
 * texts, a CSS colour variable and a badge colour. The maps differ on Undetermined and values
 * outside the enum: some return an empty string or Default, some throw, and two fall back to the
 * Critical entry.
 */
using BriroBex.Portable.Common.Enums.Risks;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class RiskSeverityExtensions
{
    public static string GetSeverityRatingDescription(this RiskSeverity severity)
    {
        // Undetermined yields an empty description rather than a resource string; only values
        // outside the five named ones throw.
        return severity switch
        {
            RiskSeverity.Undetermined => string.Empty,
            RiskSeverity.Low => Resource.SeverityRatingLowDescription,
            RiskSeverity.Medium => Resource.SeverityRatingMediumDescription,
            RiskSeverity.High => Resource.SeverityRatingHighDescription,
            RiskSeverity.Critical => Resource.SeverityRatingCriticalDescription,
            _ => throw new ArgumentOutOfRangeException(nameof(severity), severity, null)
        };
    }

    public static string GetSeverityRatingRecommendation(this RiskSeverity severity)
    {
        return severity switch
        {
            RiskSeverity.Undetermined => string.Empty,
            RiskSeverity.Low => Resource.SeverityRatingLowRecommendation,
            RiskSeverity.Medium => Resource.SeverityRatingMediumRecommendation,
            RiskSeverity.High => Resource.SeverityRatingHighRecommendation,
            RiskSeverity.Critical => Resource.SeverityRatingCriticalRecommendation,
            _ => throw new ArgumentOutOfRangeException(nameof(severity), severity, null)
        };
    }

    public static string GetSeverityRatingCompletionTime(this RiskSeverity severity)
    {
        // No case throws here: Undetermined and any unnamed value fall through to the Critical
        // completion time.
        return severity switch
        {
            RiskSeverity.Low => Resource.SeverityRatingLowCompletionTime,
            RiskSeverity.Medium => Resource.SeverityRatingMediumCompletionTime,
            RiskSeverity.High => Resource.SeverityRatingHighCompletionTime,
            _ => Resource.SeverityRatingCriticalCompletionTime
        };
    }

    public static string GetSeverityRatingColor(this RiskSeverity severity)
    {
        // Returns a CSS var() expression; Undetermined, Critical and unnamed values all get the
        // red variable.
        return severity switch
        {
            RiskSeverity.Low => "var(--web-emerald)",
            RiskSeverity.Medium => "var(--web-yellow)",
            RiskSeverity.High => "var(--web-orange)",
            _ => "var(--web-red)"
        };
    }

    public static BadgeColor GetSeverityBadgeColor(this RiskSeverity riskSeverity)
    {
        // Critical has its own badge colour apart from High's Error, and Undetermined gets
        // Default.
        return riskSeverity switch
        {
            RiskSeverity.Undetermined => BadgeColor.Default,
            RiskSeverity.Low => BadgeColor.Success,
            RiskSeverity.Medium => BadgeColor.Warning,
            RiskSeverity.High => BadgeColor.Error,
            RiskSeverity.Critical => BadgeColor.Critical,
            _ => throw new ArgumentOutOfRangeException(nameof(riskSeverity))
        };
    }

    public static string GetRiskSeverityRecommendedTimeFrame(this RiskSeverity riskSeverity)
    {
        // Unlike the description and recommendation maps, Undetermined has its own time-frame
        // resource here.
        return riskSeverity switch
        {
            RiskSeverity.Undetermined => Resource.RiskSeverityUndeterminedRecommendedTimeframe,
            RiskSeverity.Low => Resource.RiskSeverityLowRecommendedTimeframe,
            RiskSeverity.Medium => Resource.RiskSeverityMediumRecommendedTimeframe,
            RiskSeverity.High => Resource.RiskSeverityHighRecommendedTimeframe,
            RiskSeverity.Critical => Resource.RiskSeverityCriticalRecommendedTimeframe,
            _ => throw new ArgumentOutOfRangeException(nameof(riskSeverity))
        };
    }
}
