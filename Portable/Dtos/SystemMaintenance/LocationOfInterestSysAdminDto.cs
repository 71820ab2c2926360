/*
 * Pairs a property name with its locations of interest as one string.
 */
namespace Portable.Dtos.SystemMaintenance;

public class LocationOfInterestSysAdminDto
{
    public string PropertyName { get; set; }
    public string LocationsOfInterest { get; set; }
}
