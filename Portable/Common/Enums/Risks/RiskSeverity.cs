namespace BriroBex.Portable.Common.Enums.Risks;

/// <summary>
/// Undetermined (NotSet) until likelihood and harm are both known.
/// </summary>
public enum RiskSeverity
{
    Undetermined,
    Low,
    Medium,
    High,
    Critical,
    NotSet = Undetermined
}
