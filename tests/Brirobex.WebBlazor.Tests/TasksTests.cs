/*
 * Tests the client task and task-template services against an in-process API server reached
 * through ClientHarness, and renders the task report dialog once with bUnit. AdminWithCompany logs
 * the admin in and creates a company. It sets that company's tasks-on-web flag straight in the
 * server's Store, then reloads the logged-in user so the client sees the new state. VisitorsTests
 * reuses it for setup. Each test builds and disposes its own harness.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ApiServer;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Tasks;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Portable.Dtos.Companies;
using Portable.Dtos.Logon;
using Portable.Dtos.Tasks;
using Xunit;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Tests;

public class TasksTests
{
    /// <summary>Logs the admin in with a new active company; the tasks feature is switched as given (a system admin's switch).</summary>
    internal static async Task<long> AdminWithCompany(ClientHarness h, bool tasksOnWeb)
    {
        // The company is created by the logged-in admin, so the login has to come first.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        // The Guid suffix gives every call a distinct company name.
        var companyId = await new CompanyService(h.HttpService, h.ErrorService, h.UserService).CreateCompany(new CompanyCreateDto { Name = "Acme " + Guid.NewGuid() });
        var store = StoreOf(h);
        // The flag is written under the store's Lock, the same lock other tests take before
        // editing server state.
        lock (store.Lock)
        {
            store.FindCompany(companyId).IsTasksOnWebEnabled = tasksOnWeb;
        }
        // Reloads the logged-in user after the flag is switched, so the client's copy reflects the
        // new company and its setting.
        await h.UserService.GetLoggedInUserAsync(true);
        // CreateCompany returns a nullable id, and Value throws if no company was made.
        return companyId.Value;
    }

    /// <summary>
    /// Reads the harness's private _factory field by reflection; if that field were renamed,
    /// GetField would give null and GetValue would throw.
    /// </summary>
    internal static Store StoreOf(ClientHarness h) =>
        ((WebApplicationFactory<ApiServer.Program>)typeof(ClientHarness).GetField("_factory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h))
            .Services.GetRequiredService<Store>();

    private static TaskService Tasks(ClientHarness h) => new(h.HttpService, h.ErrorService, h.UserService);

    [Fact]
    public async Task CreateSearchChangeAndShareTasks()
    {
        using var h = new ClientHarness();
        await AdminWithCompany(h, tasksOnWeb: true);
        var tasks = Tasks(h);
        // A new company has only the admin as an assignable user, so Single fails if any other
        // user appears.
        var me = (await tasks.GetAvailableAssigneesForNewTask()).Single();

        var fence = await tasks.CreateTask(new TaskModel { Title = "Mend the fence", Assignees = { me } });
        await tasks.CreateTask(new TaskModel { Title = "Feed the calves", Description = "before noon" });

        // Only the first title contains "fence", so the search finds one task while the unfiltered
        // list holds both.
        var found = await tasks.GetTasks(new TasksFilterDto { SearchText = "fence" });
        Assert.Equal(1, found.Total);
        Assert.Equal(fence.Id, found.Items.Single().Id);
        Assert.Equal(2, (await tasks.GetTasks(null)).Total);

        Assert.Equal(TaskStatus.Completed, (await tasks.UpdateTaskStatus(fence.Id, TaskStatus.Completed)).Status);
        // The share code is taken from the server store, and a wrong code must yield null rather
        // than the task.
        var authCode = StoreOf(h).FindTask(fence.Id).AuthCode;
        Assert.Null(await tasks.GetSharedTask(fence.Id, "wrong-code"));
        Assert.Equal("Mend the fence", (await tasks.GetSharedTask(fence.Id, authCode)).Title);

        var templates = new TaskTemplatesService(h.HttpService, h.ErrorService);
        var template = await templates.CreateTaskTemplate(new TaskTemplateDto { Name = "Weekly check" });
        Assert.Equal("Weekly check", (await templates.GetTaskTemplates()).Single().Name);

        // After deletion one task remains, and the template created above is removed too.
        Assert.True(await tasks.DeleteTask(fence.Id));
        Assert.Equal(1, (await tasks.GetTasks(null)).Total);
        Assert.True(await templates.DeleteTaskTemplate(template.Id.Value));
    }

    [Fact]
    public async Task WithTheFeatureOffNothingIsCreated()
    {
        using var h = new ClientHarness();
        await AdminWithCompany(h, tasksOnWeb: false);
        var tasks = Tasks(h);

        var created = await tasks.CreateTask(new TaskModel { Title = "Mend the fence" });

        // With the feature off, the create call returns a task with Id 0 and nothing is stored.
        Assert.Equal(0, created.Id);
        Assert.Equal(0, (await tasks.GetTasks(null)).Total);
    }

    [Fact]
    public async Task OverdueLeavesOutCompletedAndFutureTasks()
    {
        using var h = new ClientHarness();
        await AdminWithCompany(h, tasksOnWeb: true);
        var tasks = Tasks(h);
        var late = await tasks.CreateTask(new TaskModel { Title = "Late", DueDateUtc = DateTime.UtcNow.AddDays(-2), Status = TaskStatus.ToDo });
        await tasks.CreateTask(new TaskModel { Title = "Done late", DueDateUtc = DateTime.UtcNow.AddDays(-2), Status = TaskStatus.Completed });
        await tasks.CreateTask(new TaskModel { Title = "Later", DueDateUtc = DateTime.UtcNow.AddDays(2), Status = TaskStatus.ToDo });

        var overdue = await tasks.GetTasks(new TasksFilterDto { DueDate = TasksDueDateFilter.Overdue });

        Assert.Equal(late.Id, overdue.Items.Single().Id);
    }

    [Fact]
    public async Task TheStatusNamesOfTheFormChipAndListMeanOneState()
    {
        using var h = new ClientHarness();
        await AdminWithCompany(h, tasksOnWeb: true);
        var tasks = Tasks(h);
        var fence = await tasks.CreateTask(new TaskModel { Title = "Mend the fence" });

        Assert.Equal(fence.Id, (await tasks.GetTasks(new TasksFilterDto { Statuses = new() { TaskStatus.Pending } })).Items.Single().Id);
        Assert.Equal(TaskStatus.Completed, (await tasks.UpdateTaskStatus(fence.Id, TaskStatus.Enabled)).Status);
        Assert.Equal(0, (await tasks.GetTasks(new TasksFilterDto { Statuses = new() { TaskStatus.ToDo } })).Total);
    }

    [Fact]
    public async Task AReportThatCouldNotBeMadeIsNotShownAsDownloaded()
    {
        using var h = new ClientHarness();
        await using var ctx = h.Components();
        // The dialog is rendered visible with an empty filter, and the wait below retries until an
        // enabled Download button exists, for up to 30 seconds.
        var dialog = ctx.Render<DownloadTaskReportDialog>(p => p.Add(x => x.IsVisible, true).Add(x => x.TasksFilterModel, new TasksFilterModel()));

        // Nobody is logged in, so the server refuses the report.
        dialog.WaitForAssertion(() => dialog.FindAll("button").Single(b => b.TextContent.Contains(Resource.Download) && !b.HasAttribute("disabled")).Click(),
            TimeSpan.FromSeconds(30));

        // The failed report still closes the dialog, but no Downloaded snackbar may have been
        // shown.
        dialog.WaitForAssertion(() => Assert.False(dialog.Instance.IsVisible), TimeSpan.FromSeconds(30));
        Assert.DoesNotContain(ctx.Services.GetRequiredService<ISnackbar>().ShownSnackbars, s => s.Message == Resource.Downloaded);
    }
}
