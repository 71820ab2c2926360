/*
 * Risk categories for display. A value with a Description shows that text; Drowning, Entrapment,
 * Fire and Storage have none, so GetLocalizedDescription shows their names made readable.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.DataEnums.Risks;

public enum RiskType
{
    None,
    [Description("Falling from heights")]
    Falling_from_heights,
    Drowning,
    [Description("Mobile equipment")]
    Mobile_equipment,
    [Description("Working with livestock")]
    Working_with_livestock,
    [Description("Working with hazardous substances")]
    Working_with_hazardous_substances,
    Entrapment,
    [Description("Confined space")]
    Confined_space,
    [Description("Hazardous energy")]
    Hazardous_energy,
    [Description("Dangerous energy")]
    Dangerous_energy,
    Fire,
    /// <summary>
    /// The Description supplies the ampersand that the member name cannot hold.
    /// </summary>
    [Description("Slips & trips")]
    Slips___trips,
    [Description("Manual handling")]
    Manual_handling,
    Storage,
    [Description("Entrances & exits")]
    Entrances___exits,
    [Description("Loading & unloading")]
    Loading___unloading
}
