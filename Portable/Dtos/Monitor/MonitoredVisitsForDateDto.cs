/*
 * Carries one date's monitored visit count through IDateDto.
 */
using System;

namespace Portable.Dtos.Monitor;

public class MonitoredVisitsForDateDto : IDateDto
{
    public DateTime Date { get; set; }
    public int Count { get; set; }
}
