/*
 * Arrival event states: Arrived is 0, CheckedIn is 1, Approved is 2.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ArrivalEventStatus
{
    Arrived,
    CheckedIn,
    Approved
}
