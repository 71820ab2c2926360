/*
 * Groups trial settings: two on/off switches, four day counts that read as zero when unset, and
 * four lists of content items, one for each stage and one for the expired state.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class TrialConfigurationDto
{
    public bool IsTrialSelfServeEnabled { get; set; }
    public bool IsTrialsAutoStartEnabled { get; set; }
    public int TrialLength { get; set; }
    public int DayRemainingToStartStage2 { get; set; }
    public int DayRemainingToStartStage3 { get; set; }
    public int DaysToLingerWhenExpired { get; set; }
    /// <summary>
    /// The four content lists start empty, not null, so they can be enumerated straight away unless
    /// a caller assigns null.
    /// </summary>
    public List<TrialContentItem> Stage1Content { get; set; } = new();
    public List<TrialContentItem> Stage2Content { get; set; } = new();
    public List<TrialContentItem> Stage3Content { get; set; } = new();
    public List<TrialContentItem> ExpiredContent { get; set; } = new();
}
