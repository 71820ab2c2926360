/*
 * The single member Unknown is 0, so a default value reads as Unknown.
 */
namespace BriroBex.Portable.Common.Enums.Incidents;

public enum IncidentEmploymentStatus
{
    Unknown
}
