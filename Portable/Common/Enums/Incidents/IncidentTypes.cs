using System.Collections.Generic;

namespace BriroBex.Portable.Common.Enums.Incidents;

public static class IncidentTypes
{
    /// <summary>
    /// The incident types that can be chosen, most often reported first and Other last.
    /// </summary>
    public static List<IncidentType> OrderByFrequency() =>
    [
        IncidentType.InjuryIllness, IncidentType.EquipmentOrAssetFailure, IncidentType.VehicleWorkVehicle,
        IncidentType.Violence, IncidentType.OtherDescribe
    ];
}
