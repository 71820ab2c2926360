/*
 * Check-in and arrival counts for one property on one day.
 */
using System;

namespace Portable.Dtos.Dashboard;

public class CheckinDashboardDto
{
    public long PropertyId { get; set; }
    public DateTime Day { get; set; }
    public int CheckInCount { get; set; }
    public int ArrivalCount { get; set; }
}
