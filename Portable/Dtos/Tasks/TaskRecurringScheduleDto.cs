/*
 * Holds a period with a multiplier, a due period with a count, a start, an optional EndUtc and a
 * time zone string; unset integers read as 0.
 */
using System;
using BriroBex.Portable.Common.DataEnums.Tasks;

namespace Portable.Dtos.Tasks;

public class TaskRecurringScheduleDto
{
    public TaskRecurrencePeriod Period { get; set; }
    public int PeriodMultiplier { get; set; }
    public TaskRecurrencePeriod DueDatePeriod { get; set; }
    public int DueInXDate { get; set; }
    public DateTime StartUtc { get; set; }
    public DateTime? EndUtc { get; set; }
    public string TimeZone { get; set; }
}
