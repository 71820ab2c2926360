/*
 * Kinds of marked places on an emergency plan map, used as EmergencyPlanLocationDto's Type. Values
 * without a Description show their name made readable, e.g. FireExtinguisher shows as "Fire
 * extinguisher".
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums;

public enum EmergencyLocationType
{
    None,
    NoLocationType,
    AssemblyPoint,
    FireExtinguisher,
    WaterSource,
    [Description("Defibrillator (AED)")]
    DefibrillatorPoint,
    [Description("First aid kit")]
    PersonalFirstAidKit,
    [Description("Spill kit")]
    SpillIncidentKit,
    ElectricalSafetyBoard,
    HazardousSubstance,
    [Description("Helicopter landing")]
    HelipadLanding,
    Helicopter,
    HelicopterLanding
}
