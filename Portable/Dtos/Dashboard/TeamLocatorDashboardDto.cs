/*
 * Team member counts: total, on site, and overdue.
 */
namespace Portable.Dtos.Dashboard;

public class TeamLocatorDashboardDto
{
    public int TotalMembersCount { get; set; }
    public int OnsiteMembersCount { get; set; }
    public int OverdueMembersCount { get; set; }
}
