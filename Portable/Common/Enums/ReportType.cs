/*
 * Report kinds, numbered 0 Incidents to 9 Custom in declared order.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ReportType
{
    Incidents,
    Risks,
    TeamVettingRisks,
    CheckIn,
    Treatment,
    Stock,
    BiosecurityMovement,
    Properties,
    Archived,
    Custom
}
