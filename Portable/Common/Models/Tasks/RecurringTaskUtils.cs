using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Tasks;

namespace BriroBex.Portable.Common.Models.Tasks;

public static class RecurringTaskUtils
{
    /// <summary>
    /// The next times, in UTC, at which a task repeating every <paramref name="multiplier"/> periods from
    /// <paramref name="startUtc"/> falls due: only times after <paramref name="nowUtc"/> and after
    /// <paramref name="lastOccurrenceUtc"/> when given, up to <paramref name="endUtc"/> when given, and at most
    /// <paramref name="maxCount"/> of them. A task that never repeats has none.
    /// </summary>
    public static IEnumerable<DateTime> NextOccurrencesUtc(TaskRecurrencePeriod period, int multiplier, DateTime nowUtc,
        DateTime startUtc, DateTime? endUtc, DateTime? lastOccurrenceUtc, int maxCount)
    {
        if (period == TaskRecurrencePeriod.Never || multiplier < 1)
        {
            yield break;
        }

        var after = lastOccurrenceUtc > nowUtc ? lastOccurrenceUtc.Value : nowUtc;
        var found = 0;
        for (var step = 0; found < maxCount; step++)
        {
            var occurrence = period switch
            {
                TaskRecurrencePeriod.Daily => startUtc.AddDays(step * multiplier),
                TaskRecurrencePeriod.Weekly => startUtc.AddDays(7 * step * multiplier),
                _ => startUtc.AddMonths(step * multiplier)
            };

            if (endUtc.HasValue && occurrence > endUtc.Value)
            {
                yield break;
            }

            if (occurrence > after)
            {
                found++;
                yield return occurrence;
            }
        }
    }
}
