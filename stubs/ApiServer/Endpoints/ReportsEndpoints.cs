// Stand-in back end: reports as CSV files built from the store's records. The tasks report lists the tasks the
// filter finds (the PDF form is answered with the same CSV). The reporting page's report lists, per selected type,
// the check-ins (kiosk and check-in link visits), properties, incidents, risks or biosecurity movements of the
// selected properties in the date range.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Reports;
using Portable.Dtos.Tasks;

namespace ApiServer.Endpoints;

public static class ReportsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/reports/tasks", async (HttpContext context) =>
        {
            var dto = await Api.Body<GetTaskReportDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<FileDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var tasks = TasksEndpoints.Search(TasksEndpoints.Visible(store, user).Select(t => t.Task), dto?.TasksFilter ?? new TasksFilterDto(), DateTime.UtcNow);
                var csv = new StringBuilder();
                Row(csv, "Title", "Status", "Due (UTC)", "Property", "Assignees", "Created by", "Created (UTC)");
                foreach (var t in tasks)
                {
                    Row(csv, t.Title, t.Status.ToString(), Date(t.DueDateUtc), t.Property?.Name ?? t.Property?.Id.ToString(),
                        string.Join("; ", t.Assignees.Select(a => $"{a.FirstName} {a.LastName}".Trim())),
                        $"{t.Creator?.FirstName} {t.Creator?.LastName}".Trim(), Date(t.CreatedUtc));
                }
                return Api.Ok(File($"Tasks {DateTime.UtcNow:yyyy-MM-dd}.csv", csv));
            }
        });

        app.MapPost("api/reports", async (HttpContext context) =>
        {
            var dto = await Api.Body<ReportFilterDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<FileDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                if (dto?.ReportType == null || !dto.ReportType.Any())
                {
                    return Api.BadRequest<FileDto>(ErrorCode.PleaseSelectAnOption);
                }
                // Reports by team need team locator seats on the teams' company (a system admin sets them) and report on the
                // teams' properties; company-wide incident reports need the company incidents plan, which unpaid billing never opens.
                var teams = dto.SelectedTeamIds?.Select(store.FindTeam).ToList() ?? new List<TeamRecord>();
                if (teams.Any(t => t == null || !store.IsMember(user.Id, t.CompanyId) || !store.HasTeamLocator(t.CompanyId)) || dto.CompanyId != null)
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var propertyIds = (dto.SelectedPropertyIds ?? new List<long>()).Concat(teams.SelectMany(t => t.PropertyIds).Where(id => store.FindProperty(id) != null)).Distinct().ToList();
                if (propertyIds.Count == 0)
                {
                    return Api.BadRequest<FileDto>(ErrorCode.PleaseSelectAnOption);
                }
                var properties = propertyIds.Select(id => store.FindProperty(id)).ToList();
                if (properties.Any(p => p == null || !store.CanManageProperty(user.Id, p)))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder();
                foreach (var type in dto.ReportType.Distinct())
                {
                    Row(csv, $"{type} report", $"{Date(dto.DateFromUtc)} to {Date(dto.DateToUtc)} (UTC)");
                    Rows(csv, store, type, properties, dto);
                    csv.AppendLine();
                }
                // Every export type is answered as CSV: the stand-in makes no PDF or Excel files.
                return Api.Ok(File($"Report {DateTime.UtcNow:yyyy-MM-dd}.csv", csv));
            }
        });

        // A user's report of one type over the properties of the companies the user administers; the weekly visitor
        // report's page asks for the check-ins of its week.
        app.MapGet("api/user/{userId:long}/reports", (HttpContext context, long userId, ReportType reportType, string dateFrom, string dateTo) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || (user.Id != userId && !user.IsSystemAdmin))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (!DateTime.TryParse(dateFrom, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var from) ||
                    !DateTime.TryParse(dateTo, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var to) || from > to)
                {
                    return Api.BadRequest<FileDto>(ErrorCode.PleaseSelectAnOption);
                }
                // A date without a time of day takes in the whole of that day.
                if (to.TimeOfDay == TimeSpan.Zero)
                {
                    to = to.AddDays(1).AddTicks(-1);
                }
                var properties = store.ActiveMemberships(userId).Where(m => m.IsAdmin).SelectMany(m => store.CompanyProperties(m.CompanyId))
                    .Distinct().ToList();
                var csv = new StringBuilder();
                Row(csv, $"{reportType} report", $"{Date(from)} to {Date(to)} (UTC)");
                Rows(csv, store, reportType, properties, new ReportFilterDto { DateFromUtc = from, DateToUtc = to });
                return Api.Ok(File($"{reportType} report {from:yyyy-MM-dd} to {to:yyyy-MM-dd}.csv", csv));
            }
        });

        // The properties the user may report on: those of the companies the user belongs to.
        app.MapGet("api/User/Properties", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<List<PropertyTextDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                return Api.Ok(store.ActiveMemberships(user.Id).SelectMany(m => store.CompanyProperties(m.CompanyId)).Distinct()
                    .Select(p => PropertyEndpoints.Text(store, p)).ToList());
            }
        });
    }

    /// <summary>
    /// The rows of one report type over the properties in the filter's range. Treatments, stock and custom forms are
    /// records that no area of the stand-in keeps, so those types have their heading and no rows.
    /// </summary>
    private static void Rows(StringBuilder csv, Store store, ReportType type, List<PropertyRecord> properties, ReportFilterDto dto)
    {
        var ids = properties.Select(p => p.Id).ToHashSet();
        string Name(long? propertyId) => properties.FirstOrDefault(p => p.Id == propertyId)?.Name;
        bool InRange(DateTime utc) => utc >= dto.DateFromUtc && utc <= dto.DateToUtc;
        switch (type)
        {
            case ReportType.CheckIn:
                Row(csv, "Property", "Checked in (UTC)", "Checked out (UTC)", "Visitor", "Email", "Phone", "Company", "Job", "Comments", "Other visitors", "By");
                foreach (var v in store.Visits.Where(v => ids.Contains(v.PropertyId) && InRange(v.CheckInUtc)).OrderBy(v => v.CheckInUtc))
                {
                    var u = store.FindUser(v.UserId);
                    Row(csv, Name(v.PropertyId), Date(v.CheckInUtc), Date(v.CheckOutUtc), $"{u?.FirstName} {u?.LastName}".Trim(), u?.Email,
                        u?.PhoneNumber ?? v.CheckIn?.PhoneNumber, store.FindCompany(u?.ActiveCompanyId)?.Name, v.CheckIn?.SelectedJob?.Name,
                        v.CheckIn?.Comments, (v.CheckIn?.NumOfOtherVisitors ?? 0).ToString(CultureInfo.InvariantCulture), v.IsCheckInLink ? "Check-in link" : "Kiosk");
                }
                break;
            case ReportType.Properties:
                Row(csv, "Property", "Address", "Company", "Time zone", "Visitors on site", "Check-ins in range");
                foreach (var p in properties.OrderBy(p => p.Name))
                {
                    Row(csv, p.Name, p.Address, store.FindCompany(p.OwningCompanyId)?.Name, p.TimeZone,
                        store.OpenVisits(p.Id).Count().ToString(CultureInfo.InvariantCulture),
                        store.Visits.Count(v => v.PropertyId == p.Id && InRange(v.CheckInUtc)).ToString(CultureInfo.InvariantCulture));
                }
                break;
            case ReportType.Incidents:
            case ReportType.Archived:
                Row(csv, "Property", "Occurred (UTC)", "Title", "Status", "Archived", "Description");
                var level = type == ReportType.Archived ? ReviewedLevel.OnlyArchived : dto.IncidentReviewedLevel;
                foreach (var i in store.Incidents.Where(i => ids.Contains(i.PropertyId ?? 0) && InRange(i.Incident.IncidentOccurredUtc))
                             .Where(i => level switch
                             {
                                 ReviewedLevel.OnlyReviewed => i.Incident.Status == IncidentStatus.Closed && !i.Incident.IsArchived,
                                 ReviewedLevel.OnlyArchived or ReviewedLevel.ArchivedOnly => i.Incident.IsArchived,
                                 _ => !i.Incident.IsArchived
                             }).OrderBy(i => i.Incident.IncidentOccurredUtc))
                {
                    Row(csv, Name(i.PropertyId), Date(i.Incident.IncidentOccurredUtc), i.Incident.Title, i.Incident.Status.ToString(),
                        i.Incident.IsArchived ? "Yes" : "No", i.Incident.Description);
                }
                break;
            case ReportType.Risks:
            case ReportType.TeamVettingRisks:
                Row(csv, "Property", "Created (UTC)", "Title", "Type", "Likelihood", "Potential harm", "Mitigation", "Reviewed");
                foreach (var r in store.Risks.Where(r => !r.IsDeleted && ids.Contains(r.PropertyId) && InRange(r.Risk.CreatedUtc))
                             .Where(r => dto.RiskReviewedLevel switch
                             {
                                 ReviewedLevel.OnlyReviewed => !r.IsNew,
                                 ReviewedLevel.OnlyUnreviewed => r.IsNew,
                                 _ => true
                             }).OrderBy(r => r.Risk.CreatedUtc))
                {
                    Row(csv, Name(r.PropertyId), Date(r.Risk.CreatedUtc), r.Risk.Title, r.Risk.RiskType.ToString(), r.Risk.Likelihood.ToString(),
                        r.Risk.PotentialHarm.ToString(), r.Risk.MitigationState.ToString(), r.IsNew ? "No" : "Yes");
                }
                break;
            case ReportType.BiosecurityMovement:
                Row(csv, "Date (UTC)", "From", "To", "Notes");
                foreach (var m in store.Movements.Where(m => m.DeletedUtc == null && InRange(m.MovementDateUtc) &&
                             (ids.Contains(m.Movement.SourcePropertyId ?? 0) || ids.Contains(m.Movement.DestinationPropertyId ?? 0))).OrderBy(m => m.MovementDateUtc))
                {
                    Row(csv, Date(m.MovementDateUtc), store.FindProperty(m.Movement.SourcePropertyId)?.Name ?? m.Movement.SourcePropertyIndustryId,
                        store.FindProperty(m.Movement.DestinationPropertyId)?.Name ?? m.Movement.DestinationPropertyIndustryId, m.Movement.Notes);
                }
                break;
            default:
                Row(csv, "Property", "Date (UTC)", "Detail");
                break;
        }
    }

    internal static string Date(DateTime? value) => value?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) ?? "";

    internal static void Row(StringBuilder csv, params string[] cells) =>
        csv.AppendLine(string.Join(",", cells.Select(c => "\"" + (c ?? "").Replace("\"", "\"\"") + "\"")));

    internal static FileDto File(string name, StringBuilder csv) =>
        new() { FileName = name, Bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(csv.ToString())) };
}
