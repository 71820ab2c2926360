using BriroBex.Portable.Common.Enums;
using GeoJSON.Net.Feature;

namespace BriroBex.Portable.Common.Dtos;

/// <summary>
/// A marked place on a property's emergency plan map.
/// </summary>
public class EmergencyPlanLocationDto
{
    public Feature Location { get; set; }

    public EmergencyLocationType Type { get; set; }
}
