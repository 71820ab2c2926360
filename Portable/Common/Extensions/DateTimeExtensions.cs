using System;
using TimeZoneConverter;

namespace BriroBex.Portable.Common.Extensions;

/// <summary>
/// Dates are shown as "dd MMM yyyy" (e.g. "05 Mar 2024") and times as "HH:mm".
/// </summary>
public static class DateTimeExtensions
{
    private const string DateFormat = "dd MMM yyyy";
    private const string TimeFormat = "HH:mm";

    public static string ToDateString(this DateTime value) => value.ToString(DateFormat);

    /// <summary>
    /// A UTC time shown as a date in the browser's time zone.
    /// </summary>
    public static string ToLocalDateString(this DateTime utc) => DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime().ToDateString();

    /// <summary>
    /// A UTC time as the wall-clock time in the given time zone (an IANA or Windows id); in the browser's time
    /// zone when the id is blank or unknown.
    /// </summary>
    public static DateTime UtcToTimeZone(this DateTime utc, string timeZone)
    {
        utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        if (string.IsNullOrWhiteSpace(timeZone) || !TZConvert.TryGetTimeZoneInfo(timeZone, out var zone))
        {
            return utc.ToLocalTime();
        }

        return TimeZoneInfo.ConvertTimeFromUtc(utc, zone);
    }

    public static string UtcToTimeZoneDateString(this DateTime utc, string timeZone) =>
        utc.UtcToTimeZone(timeZone).ToString(DateFormat);

    public static string UtcToTimeZoneTimeString(this DateTime utc, string timeZone) =>
        utc.UtcToTimeZone(timeZone).ToString(TimeFormat);

    public static string UtcToTimeZoneDateTimeString(this DateTime utc, string timeZone, string format) =>
        utc.UtcToTimeZone(timeZone).ToString(format);

    /// <summary>
    /// Whether the value is a real time rather than the empty default or the maximum.
    /// </summary>
    public static bool IsValidUtc(this DateTime value) => value != DateTime.MinValue && value != DateTime.MaxValue;

    /// <summary>
    /// The last second of the day that starts at the value, e.g. midnight on 5 March gives 23:59:59 that day.
    /// </summary>
    public static DateTime AddDayMinusSecond(this DateTime value) => value.AddDays(1).AddSeconds(-1);

    /// <summary>
    /// Whether a date was given, i.e. is not the empty default.
    /// </summary>
    public static bool IsSet(this DateTime value) => value != default;

    public static bool IsSet(this DateTime? value) => value.HasValue && value.Value.IsSet();
}
