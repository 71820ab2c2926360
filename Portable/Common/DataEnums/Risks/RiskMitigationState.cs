using System.ComponentModel;

namespace BriroBex.Portable.Common.DataEnums.Risks;

/// <summary>
/// Being_Mitigated and Mitigated are synonyms of Mitigating and Minimised, NotMitigated of Unmitigated.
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
    New,
    InProgress,
    [Description("Progression paused")]
    PauseProgression,
    Completed,
    NotMitigated = Unmitigated,
    Being_Mitigated = Mitigating,
    Mitigated = Minimised
}
