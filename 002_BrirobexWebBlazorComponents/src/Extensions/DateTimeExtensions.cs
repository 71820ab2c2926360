/*
 * Turns a UTC timestamp into a localized relative-time phrase. It subtracts the timestamp from
 * DateTime.UtcNow and tests the elapsed TimeSpan against rising thresholds, and the first arm that
 * matches wins. The two public methods differ only under a week: LastSeenStringSinceUtc splits the
 * hours into hours and minutes and has no "yesterday" case.
 */
using System;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class DateTimeExtensions
{
    /// <summary>
    /// DateTime subtraction ignores Kind, so a local-time value is off by the UTC offset here. A
    /// future time gives a negative span, which falls into the first arm.
    /// </summary>
    public static string TimeStringSinceUtc(this DateTime time)
    {
        var timeSince = DateTime.UtcNow - time;

        // Counts are truncated, not rounded. For example, 29 days gives 29 / 7 = 4 weeks, and 45
        // days reaches the 365 arm, giving 45 / 30 = 1 month.
        return timeSince switch
        {
            { TotalMinutes: < 1 } => Resource.Now,   // less than a minute
            { TotalHours: < 1 } => ((int)timeSince.TotalMinutes).FormatCountWithPluralisation(Resource.MinAgo, Resource.MinsAgo),   // less than an hour
            { TotalDays: < 1 } => ((int)timeSince.TotalHours).FormatCountWithPluralisation(Resource.HourAgo, Resource.HoursAgo),   // less than a day
            { TotalDays: < 2 } => Resource.Yesterday,   // less than two days
            { TotalDays: < 7 } => string.Format(Resource.DaysAgo, (int)timeSince.TotalDays),   // less than a week
            { TotalDays: < 30 } => ((int)timeSince.TotalDays / 7).FormatCountWithPluralisation(Resource.WeekAgo, Resource.WeeksAgo),
            { TotalDays: < 365 } => ((int)timeSince.TotalDays / 30).FormatCountWithPluralisation(Resource.MonthAgo, Resource.MonthsAgo),
            _ => ((int)timeSince.TotalDays / 365).FormatCountWithPluralisation(Resource.YearAgo, Resource.YearsAgo),
        };
    }

    public static string LastSeenStringSinceUtc(this DateTime time)
    {
        var timeSince = DateTime.UtcNow - time;

        return timeSince switch
        {
            { TotalMinutes: < 1 } => Resource.LessThanAMinAgo,   // less than a minute
            { TotalHours: < 1 } => ((int)timeSince.TotalMinutes).FormatCountWithPluralisation(Resource.MinAgo, Resource.MinsAgo),   // less than an hour
            { TotalDays: < 1 } => HoursAndMinutesAgo(timeSince),   // less than a day
            { TotalDays: < 7 } => ((int)timeSince.TotalDays).FormatCountWithPluralisation(Resource.DayAgo, Resource.DaysAgo),   // less than a week
            { TotalDays: < 30 } => ((int)timeSince.TotalDays / 7).FormatCountWithPluralisation(Resource.WeekAgo, Resource.WeeksAgo),
            { TotalDays: < 365 } => ((int)timeSince.TotalDays / 30).FormatCountWithPluralisation(Resource.MonthAgo, Resource.MonthsAgo),
            _ => ((int)timeSince.TotalDays / 365).FormatCountWithPluralisation(Resource.YearAgo, Resource.YearsAgo),
        };
    }

    /// <summary>
    /// Used only when the span is at least one hour and less than one day. For 3h 0m it returns the
    /// plain hours-ago form. For 2h 15m it joins the hours, formatted without "ago", to "15" in the
    /// minutes-ago form.
    /// </summary>
    private static string HoursAndMinutesAgo(TimeSpan timeSince)
    {
        var hours = (int)timeSince.TotalHours;
        // Minutes is the 0–59 component, not the total, so the whole hours are not counted twice.
        var minutes = timeSince.Minutes;

        if (minutes <= 0)
        {
            return hours.FormatCountWithPluralisation(Resource.HourAgo, Resource.HoursAgo);
        }

        return string.Join(" ",
            hours.FormatCountWithPluralisation(Resource.HourSingluar, Resource.HoursPlural),
            minutes.FormatCountWithPluralisation(Resource.MinAgo, Resource.MinsAgo));
    }

    /// <summary>
    /// ToLocalTime uses the local time zone of the running process and treats an Unspecified Kind
    /// as UTC. ToShortDateString formats with the current culture.
    /// </summary>
    public static string UtcToLocalDateString(this DateTime dateTime) => dateTime.ToLocalTime().ToShortDateString();
}
