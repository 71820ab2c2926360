namespace BriroBex.Portable.Common.DataEnums.Risks;

/// <summary>
/// Null (Undetermined) means not chosen; the others rise from least to most harm.
/// </summary>
public enum RiskPotentialHarm
{
    Null,
    Insignificant,
    Minor,
    Moderate,
    Major,
    Extreme,
    Undetermined = Null
}
