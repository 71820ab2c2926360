using System.Collections.Generic;
using System.Linq;

namespace BriroBex.Portable.Common.DataEnums;

/// <summary>
/// The location of interest types that can be chosen, by the kind of drawing they suit.
/// </summary>
public static class LocationOfInterestTypes
{
    public static IEnumerable<LocationOfInterestType> ShapeTypes() =>
    [
        LocationOfInterestType.Building, LocationOfInterestType.Paddock, LocationOfInterestType.Pond,
        LocationOfInterestType.RestrictedArea
    ];

    public static IEnumerable<LocationOfInterestType> LineTypes() =>
        [LocationOfInterestType.Fence, LocationOfInterestType.Track, LocationOfInterestType.Road];

    public static IEnumerable<LocationOfInterestType> AllTypes() => ShapeTypes().Concat(LineTypes());
}
