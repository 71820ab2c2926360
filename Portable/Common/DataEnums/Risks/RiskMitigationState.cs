namespace BriroBex.Portable.Common.DataEnums.Risks;

/// <summary>
/// Being_Mitigated and Mitigated are synonyms of Mitigating and Minimised, NotMitigated of Unmitigated; New, InProgress,
/// PauseProgression and Completed are the names the risks page counts Unmitigated, Mitigating, Minimised and Eliminated by.
/// </summary>
public enum RiskMitigationState
{
    Unmitigated,
    Mitigating,
    Minimised,
    Eliminated,
    Accepted,
    Removed,
    MitigationPlanned,
    Identified,
    FollowUp,
    NotMitigated = Unmitigated,
    Being_Mitigated = Mitigating,
    Mitigated = Minimised,
    New = Unmitigated,
    InProgress = Mitigating,
    PauseProgression = Minimised,
    Completed = Eliminated
}
