/*
 * A metric group plus a check-in total and a champion list; the list starts null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.CompanyDashboard;

public class CheckInsMetricGroupDto : MetricGroupDto
{
    public int NumCheckIns { get; set; }
    public List<CheckInChampionStatDto> CheckInChampions { get; set; }
}
