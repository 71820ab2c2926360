/*
 * Its one member, MultipleLocations, is all that IncidentBodyLocationsOfInjury.OrderByHeadToToe
 * returns.
 */
namespace BriroBex.Portable.Common.Enums.Incidents;

public enum IncidentBodyLocationOfInjury
{
    MultipleLocations
}
