/*
 * Seven sort keys, each listed Ascending then Descending and numbered 0 to 13; ascending members
 * have even values, and NameAscending (0) is the default.
 */
namespace Portable.Dtos.Teams;

public enum TeamLocatorSortOrder
{
    NameAscending,
    NameDescending,
    TeamNameAscending,
    TeamNameDescending,
    PropertyAscending,
    PropertyDescending,
    CheckInTimeAscending,
    CheckInTimeDescending,
    CheckOutTimeAscending,
    CheckOutTimeDescending,
    DurationAscending,
    DurationDescending,
    OverdueAscending,
    OverdueDescending
}
