/*
 * Splits a visit's time on site, or its overdue time, into whole hours and leftover minutes for
 * display.
 */
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Extensions;

internal static class VisitDurationExtensions
{
    /// <summary>
    /// Hours truncate TotalHours while minutes take the Minutes component, so 2h35m gives 2 and 35;
    /// TotalMinutes gives 155.
    /// </summary>
    public static uint DurationOnSiteHours(this TeamMemberVisitDto visitDto) =>
        (uint)visitDto.DurationOnSite().TotalHours;
    public static uint DurationOnSiteMinutes(this TeamMemberVisitDto visitDto) =>
        (uint)visitDto.DurationOnSite().Minutes;
    public static uint DurationOnSiteTotalMinutes(this TeamMemberVisitDto visitDto) =>
        (uint)visitDto.DurationOnSite().TotalMinutes;
    
    public static uint? OverdueOnSiteHours(this TeamMemberVisitHistoryDto historyDto) =>
        historyDto.TimeOverdue.HasValue ? (uint)historyDto.TimeOverdue.Value.TotalHours : null;
    public static uint? OverdueOnSiteMinutes(this TeamMemberVisitHistoryDto historyDto) =>
        historyDto.TimeOverdue.HasValue ? (uint)historyDto.TimeOverdue.Value.Minutes : null;
    
    /// <summary>
    /// A visit with no end time is measured up to the current UTC time, so the value grows on each
    /// call.
    /// </summary>
    private static TimeSpan DurationOnSite(this TeamMemberVisitDto visitDto) => visitDto.EndTimeUtc.HasValue
        ? visitDto.EndTimeUtc.Value - visitDto.StartTimeUtc
        : DateTime.UtcNow - visitDto.StartTimeUtc;
}
