namespace BriroBex.Portable.Common.Enums.Incidents;

/// <summary>
/// Open and NotStarted are synonyms of Unreviewed; InProgress and Reviewing of InProcess.
/// </summary>
public enum IncidentStatus
{
    Unreviewed,
    InProcess,
    Closed,
    Open = Unreviewed,
    NotStarted = Unreviewed,
    InProgress = InProcess,
    Reviewing = InProcess
}
