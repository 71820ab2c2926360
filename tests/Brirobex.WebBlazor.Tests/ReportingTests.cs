using System;
using System.Text;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Models.Tasks;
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

        var report = await new ReportService(h.HttpService, h.ErrorService).GetTasksReport(new GetTaskReportDto
        {
            TasksFilter = new TasksFilterDto { SearchText = "calves" }, IsRequestingCsv = true
        });

        var csv = Encoding.UTF8.GetString(Convert.FromBase64String(report.Bytes));
        Assert.EndsWith(".csv", report.FileName);
        Assert.Contains("Feed the calves", csv);
        Assert.DoesNotContain("Mend the fence", csv);
    }
}
