using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;

namespace BriroBex.Portable.Common.Interfaces;

/// <summary>
/// The parts of an incident its display title is made from.
/// </summary>
public interface IIncidentDataForLocalizedTitle
{
    List<IncidentType> IncidentTypes { get; }

    string OtherIncidentType { get; }

    List<IncidentInjuryType> InjuryTypes { get; }

    string OtherInjuryType { get; }

    string EquipmentOrAssetType { get; }

    string VehicleType { get; }
}
