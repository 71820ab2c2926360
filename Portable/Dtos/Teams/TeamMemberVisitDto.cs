/*
 * One visit with its property, comments, job, the property's time zone and its times. Start,
 * arrival and check-in are plain DateTime values that read as DateTime.MinValue when unset;
 * EndTimeUtc and EtdTimeUtc may be null.
 */
using System;

namespace Portable.Dtos.Teams;

public class TeamMemberVisitDto
{
    public string PropertyLocatedAt { get; set; }
    public string VisitComment { get; set; }
    public string JobName { get; set; }
    public string OtherJobComment { get; set; }
    public string PropertyTimezone { get; set; }
    public DateTime StartTimeUtc { get; set; }
    public DateTime? EndTimeUtc { get; set; }
    public DateTime ArrivalTimeUtc { get; set; }
    public DateTime CheckInTimeUtc { get; set; }
    public DateTime? EtdTimeUtc { get; set; }
}
