namespace BriroBex.Portable.Common.DataEnums.Risks;

/// <summary>
/// Null means not chosen; the others rise from least to most likely.
/// </summary>
public enum RiskLikelihood
{
    Null,
    Rare,
    Unlikely,
    Possible,
    Likely,
    AlmostCertain
}
