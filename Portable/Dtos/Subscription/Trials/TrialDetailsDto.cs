/*
 * Holds a trial's start and end times, both in UTC.
 */
using System;

namespace Portable.Dtos.Subscription.Trials;

public class TrialDetailsDto
{
    public DateTime StartUtc { get; set; }
    public DateTime EndUtc { get; set; }
}
