/*
 * Pads a date-ordered list with zero-count entries so that it starts at the requested start date.
 */
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Utils;

public static class DateDtoUtils<T> where T : IDateDto
{
    public static List<T> FillInMissingDaysBeforeData(List<T> sourceCounts, Func<DateTime, T> makeZeroCountDto, DateTime requestedStartDate, DateTime requestedEndDate)
    {
        List<T> workingCounts = [];

        // The first element is taken as the earliest date. With no data, the day after the end
        // date is used, so the whole range from start to end is filled. Example: start S with
        // first entry S+3 gives daysToFill 3, and S, S+1 and S+2 are inserted into sourceCounts
        // itself.
        DateTime earliestCountDate = sourceCounts.FirstOrDefault()?.Date ?? requestedEndDate.AddDays(1);
        int daysToFill = (earliestCountDate - requestedStartDate).Days;
        if (daysToFill > 0)
        {
            for (int i = 0; i < daysToFill; i++)
            {
                sourceCounts.Insert(i, makeZeroCountDto(earliestCountDate.AddDays(i - daysToFill)));
            }
        }

        workingCounts.AddRange(sourceCounts);

        return workingCounts;
    }
}
