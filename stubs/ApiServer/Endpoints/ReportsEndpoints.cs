// Stand-in back end: reports as CSV files built from the store's records. The tasks report lists the tasks the
// filter finds (the PDF form is answered with the same CSV). The reporting page's types (incidents, risks,
// check-ins, stock, ...) are other areas' records, which this part of the store does not hold: each selected type
// gets its heading and the rows held here for it, which are none until those areas add theirs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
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
                if (dto.CompanyId != null && !store.IsMember(user.Id, dto.CompanyId.Value))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder();
                foreach (var type in dto.ReportType.Distinct())
                {
                    Row(csv, $"{type} report", $"{Date(dto.DateFromUtc)} to {Date(dto.DateToUtc)}");
                    Row(csv, "Property", "Date (UTC)", "Detail");
                    csv.AppendLine();
                }
                return Api.Ok(File($"Report {DateTime.UtcNow:yyyy-MM-dd}.csv", csv));
            }
        });

        app.MapGet("api/user/{userId:long}/reports", (HttpContext context, long userId, ReportType reportType, string dateFrom, string dateTo) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || (user.Id != userId && !user.IsSystemAdmin))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder();
                Row(csv, $"{reportType} report", $"{dateFrom} to {dateTo}");
                Row(csv, "Property", "Date (UTC)", "Detail");
                return Api.Ok(File($"{reportType} report.csv", csv));
            }
        });
    }

    private static string Date(DateTime? value) => value?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) ?? "";

    private static void Row(StringBuilder csv, params string[] cells) =>
        csv.AppendLine(string.Join(",", cells.Select(c => "\"" + (c ?? "").Replace("\"", "\"\"") + "\"")));

    private static FileDto File(string name, StringBuilder csv) =>
        new() { FileName = name, Bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(csv.ToString())) };
}
