using System.Collections.Generic;

namespace BriroBex.Portable.Common.Enums.Incidents;

public static class IncidentBodyLocationsOfInjury
{
    /// <summary>
    /// The body locations from head to toe, with several locations at once last.
    /// </summary>
    public static List<IncidentBodyLocationOfInjury> OrderByHeadToToe() => [IncidentBodyLocationOfInjury.MultipleLocations];
}
