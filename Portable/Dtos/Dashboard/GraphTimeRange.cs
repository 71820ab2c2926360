/*
 * Time spans for a dashboard graph, from a week up to a year.
 */
namespace Portable.Dtos.Dashboard;

public enum GraphTimeRange
{
    Week,
    Month,
    Quarter,
    HalfYear,
    Year
}
