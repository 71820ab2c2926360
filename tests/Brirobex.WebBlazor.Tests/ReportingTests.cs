/*
 * Runs the report client service against the test harness. Each test seeds data through the task,
 * property and visitor helpers of other test classes, then asks for a report. It decodes the
 * returned Base64 file body as UTF-8 and checks which names appear in the text.
 * TwoPropertiesWithVisits is the shared seed for three of the tests, and Text is reused by
 * TeamsTests to read the team locator export.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Models.Tasks;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Reports;
using Portable.Dtos.Tasks;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class ReportingTests
{
    [Fact]
    public async Task TheTasksReportListsTheTasksTheFilterFinds()
    {
        using var h = new ClientHarness();
        await TasksTests.AdminWithCompany(h, tasksOnWeb: true);
        var tasks = new TaskService(h.HttpService, h.ErrorService, h.UserService);
        await tasks.CreateTask(new TaskModel { Title = "Mend the fence" });
        await tasks.CreateTask(new TaskModel { Title = "Feed the calves" });

        // The search text "calves" matches only the second task's title, so the CSV must hold that
        // task and not the first.
        var report = await new ReportService(h.HttpService, h.ErrorService).GetTasksReport(new GetTaskReportDto
        {
            TasksFilter = new TasksFilterDto { SearchText = "calves" }, IsRequestingCsv = true
        });

        // The report arrives as a Base64 string in Bytes, so it is decoded to raw bytes and then
        // read as UTF-8 text.
        var csv = Encoding.UTF8.GetString(Convert.FromBase64String(report.Bytes));
        Assert.EndsWith(".csv", report.FileName);
        Assert.Contains("Feed the calves", csv);
        Assert.DoesNotContain("Mend the fence", csv);
    }

    /// <summary>
    /// Does the same decoding as the first test; it is internal so TeamsTests can read its exported
    /// history file with it.
    /// </summary>
    internal static string Text(FileDto file) => Encoding.UTF8.GetString(Convert.FromBase64String(file.Bytes));

    /// <summary>Two properties of the admin's company, Ana checked in at the first and Ben at the second.</summary>
    private static async Task<(long Farm, long Block)> TwoPropertiesWithVisits(ClientHarness h)
    {
        await PropertyTests.LogInWithCompany(h, "Green Acres");
        var properties = new PropertyService(h.HttpService, h.ErrorService, h.UserService);
        var farm = await PropertyTests.AddProperty(properties, "Green Acres Farm");
        var block = await PropertyTests.AddProperty(properties, "Hill Block");
        // Each check-in goes through the kiosk looked up for its own property, so Ana's visit
        // belongs to the farm and Ben's to the block.
        await VisitorsTests.CheckIn(h, farm, await VisitorsTests.KioskOf(h, farm), "Ana", "ana@example.com");
        await VisitorsTests.CheckIn(h, block, await VisitorsTests.KioskOf(h, block), "Ben", "ben@example.com");
        return (farm, block);
    }

    [Fact]
    public async Task TheCheckInReportListsTheVisitsAtTheSelectedPropertiesInTheRange()
    {
        using var h = new ClientHarness();
        var (farm, _) = await TwoPropertiesWithVisits(h);
        var reports = new ReportService(h.HttpService, h.ErrorService);
        // Only the start of the range varies between calls; the end is an hour ahead so the
        // check-ins just made fall inside it.
        ReportFilterDto Filter(DateTime from) => new()
        {
            ReportType = new HashSet<ReportType> { ReportType.CheckIn }, SelectedPropertyIds = new HashSet<long> { farm },
            DateFromUtc = from, DateToUtc = DateTime.UtcNow.AddHours(1)
        };

        // Starting a day back takes in Ana's check-in, while starting 30 minutes ahead begins
        // after it, so the later report must not name her.
        var report = Text(await reports.GetReportsForFilter(Filter(DateTime.UtcNow.AddDays(-1))));
        var later = Text(await reports.GetReportsForFilter(Filter(DateTime.UtcNow.AddMinutes(30))));

        // The quotes check that the names appear as quoted CSV fields, not just as text anywhere
        // in the file.
        Assert.Contains("\"Green Acres Farm\"", report);
        Assert.Contains("\"Ana\"", report);
        // Ben checked in only at the block, which is not among the selected properties.
        Assert.DoesNotContain("Ben", report);
        Assert.DoesNotContain("Ana", later);
    }

    [Fact]
    public async Task ReportsByTeamStayBehindThePaywall()
    {
        using var h = new ClientHarness();
        await TwoPropertiesWithVisits(h);

        var file = await new ReportService(h.HttpService, h.ErrorService).GetReportsForFilter(new ReportFilterDto
        {
            ReportType = new HashSet<ReportType> { ReportType.TeamVettingRisks }, SelectedTeamIds = new HashSet<long> { 1 },
            DateFromUtc = DateTime.UtcNow.AddDays(-1), DateToUtc = DateTime.UtcNow
        });

        // For a team report type, the service returns a null file instead of a report.
        Assert.Null(file);
    }

    [Fact]
    public async Task TheWeeklyVisitorReportTakesInTheWholeOfItsLastDay()
    {
        using var h = new ClientHarness();
        await TwoPropertiesWithVisits(h);
        var user = await h.UserService.GetLoggedInUserAsync(true);

        // The range runs from midnight seven days ago to today's midnight, which is before both
        // check-ins made today; both are still expected, so the last day counts in full.
        var report = await new ReportService(h.HttpService, h.ErrorService).GetReportsForUser(user.UserId, DateTime.UtcNow.Date.AddDays(-7), DateTime.UtcNow.Date, ReportType.CheckIn);

        Assert.Contains("Ana", Text(report));
        Assert.Contains("Ben", Text(report));
    }
}
