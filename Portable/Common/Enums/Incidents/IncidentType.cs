/*
 * Incident categories. The last four names are aliases of earlier values; e.g. Injury equals
 * InjuryIllness and shows "Injury or illness", the Description of the first matching field that
 * has one.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Incidents;

public enum IncidentType
{
    Unknown,
    [Description("Injury or illness")]
    InjuryIllness,
    Violence,
    [Description("Equipment or asset failure")]
    EquipmentOrAssetFailure,
    [Description("Vehicle or work vehicle")]
    VehicleWorkVehicle,
    [Description("Other")]
    OtherDescribe,
    PersonalInjuryOrIllness = InjuryIllness,
    Injury = InjuryIllness,
    Asset = EquipmentOrAssetFailure,
    Vehicle = VehicleWorkVehicle
}
