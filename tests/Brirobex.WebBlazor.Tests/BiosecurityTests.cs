/*
 * Follows an OSI company and a farm through monitoring: the farm opting in, movements being
 * reported and deleted, the OSI dashboard and connection trace, invites, refused inputs and the
 * add-movement dialog. SetUp makes both users and the OSI company directly in the Store. It then
 * uploads a suggested property as the officer and creates the farm as the farmer, and leaves the
 * farmer logged in. The suggestion's email is what ties the OSI company to the farm: when the
 * suggestion is sent to another address, the farm is offered no monitoring company. Tests switch
 * user with LogIn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ApiServer;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services.Caches;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Models;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Portable.Dtos.Monitor;
using Portable.Dtos.Logon;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class BiosecurityTests
{
    /// <summary>
    /// An OSI company (made in the store, as system maintenance would) whose officer suggested a property to the farmer,
    /// and the farmer (logged in) with a farm company; both passwords are the admin's.
    /// </summary>
    private static async Task<(long Farm, long Osi)> SetUp(ClientHarness h, string suggestedTo = "farmer@example.com")
    {
        // The Store from the harness's services is the one the login reads, so the users made here
        // can log in.
        var store = h.Services.GetRequiredService<Store>();
        long osi;
        lock (store.Lock)
        {
            store.AddUser("farmer@example.com", ClientHarness.AdminPassword, "Fern", "Farmer");
            var company = store.AddCompany("Regional Biosecurity", store.AddUser("officer@example.com", ClientHarness.AdminPassword, "Owen", "Officer"));
            company.IsOsiCompany = true;
            osi = company.Id;
        }
        await LogIn(h, "officer@example.com");
        // The row's industry id, A1, is where the movements and the trace below start.
        await new MonitoredPropertiesService(h.HttpService, h.ErrorService).UploadProperties(osi,
            new[] { new SuggestedMonitoredPropertyCsvRow { PropertyName = "Home Block", Email = suggestedTo, IndustryId = "A1" } });
        await LogIn(h, "farmer@example.com");
        // The farm is created as the farmer through the raw endpoint, whose content is the new
        // company's id.
        var farm = (await h.HttpService.Post<long?>("companies/create", new { Name = "Green Acres Ltd" })).Content.Value;
        return (farm, osi);
    }

    /// <summary>
    /// Unlike LogIn in the account set-up tests, this does not fetch the logged-in user afterwards.
    /// </summary>
    private static Task LogIn(ClientHarness h, string email) =>
        h.Authentication().LoginWithPassword(new LoginRequestDto { Email = email, Password = ClientHarness.AdminPassword });

    /// <summary>
    /// Only the OSI company, the two industry ids and the time vary; the notes are always cattle.
    /// </summary>
    private static ReportedMovementDto Move(long osi, string from, string to, DateTime when) =>
        new() { MonitoringCompanyId = osi, SourcePropertyIndustryId = from, DestinationPropertyIndustryId = to, CreatedUtc = when, Notes = "cattle" };

    [Fact]
    public async Task AFarmOptsInReportsMovementsAndTheOsiDashboardAndTraceFollowThem()
    {
        using var h = new ClientHarness();
        var (farm, osi) = await SetUp(h);
        var monitor = new MonitorService(h.ErrorService, h.HttpService);
        var movements = new MovementsService(h.HttpService, h.ErrorService);

        // Before opting in, the farm is offered the OSI company as not yet approved, and movements
        // for that company are refused.
        Assert.False((await monitor.GetMonitoringCompanies(farm)).Content.MonitoringCompanies.Single().Approved);
        Assert.Equal(ErrorCode.Forbidden, (await movements.ReportMovement(Move(osi, "A1", "B2", DateTime.UtcNow))).ErrorCodes.Single());

        await monitor.Approve(farm, osi);
        Assert.True((await monitor.GetMonitoringCompanies(farm)).Content.MonitoringCompanies.Single().Approved);
        Assert.True((await h.UserService.GetLoggedInUserAsync(true)).ActiveCompanyHasApprovedMonitoringCompany);
        // The three movements fall at 08:00, 10:00 and 11:00 UTC today.
        var day = DateTime.UtcNow.Date.AddHours(8);
        await movements.ReportMovement(Move(osi, "A1", "B2", day));
        await movements.ReportMovement(Move(osi, "B2", "C3", day.AddHours(2)));
        // The unrelated movement's id is kept so it can be deleted; once it is gone, the dashboard
        // counts 2 instead of 3.
        var unrelated = (await movements.ReportMovement(Move(osi, "X9", "Y8", day.AddHours(3)))).Content;
        Assert.Equal(3, (await movements.GetMovements(osi)).Count);
        await movements.DeleteMovement(unrelated);

        // The dashboard and the trace are read as the officer, a member of the OSI company.
        await LogIn(h, "officer@example.com");

        var dashboard = new OsiDashboardService(h.HttpService, h.ErrorService, h.UserService);
        var counts = (await dashboard.GetDailyConnectionCounts(osi)).Single();
        Assert.Equal(2, counts.RecordedMovementsCount);

        var ofInterest = new List<MovementPropertyIdDto> { new() { IndustryId = "A1" } };
        // The trace starts at A1 in a window from 07:00 to 13:00 with a MaxDuration of 3 hours. A1
        // to B2 at 08:00 is step 1, and B2 to C3 two hours later is step 2.
        var trace = (await new OsiConnectionTracingService(h.HttpService).RunTrace(new ConnectionTraceRequestDto
        {
            CompanyId = osi, MinTimeUtc = day.AddHours(-1), MaxTimeUtc = day.AddHours(5), MaxDuration = TimeSpan.FromHours(3),
            MovementTypes = new List<OsiConnectionType> { OsiConnectionType.RecordedMovement }, PropertiesOfInterest = ofInterest
        })).Content;
        Assert.Equal(new int?[] { 1, 2 }, trace.MovementTracingSteps.Select(s => s.ForwardStep).ToArray());

        // The insights, from the model the tracing page makes, two steps out: A1, B2 and C3 (A1 once though named twice), two connections.
        var model = (ConnectionTraceModel)typeof(ConnectionTraceModel).Assembly.GetType("Brirobex.WebBlazor.Components.Extensions.DtoConversions.ConnectionTraceDtoExtensions")
            .GetMethod("ToModel", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { trace, ofInterest, new List<OsiConnectionType>() });
        model.MaxSteps = 2;
        Assert.Equal((3, 2), (model.TotalProperties(new MovementPropertyLocationCacheService(null)), model.TotalUniqueConnections()));
    }

    [Fact]
    public async Task AnOsiCompanyWithNoLinkToTheFarmIsNotOfferedToIt()
    {
        using var h = new ClientHarness();
        // The suggestion goes to another address, so nothing links the OSI company to the farm.
        var (farm, _) = await SetUp(h, suggestedTo: "someone.else@example.com");

        Assert.Empty((await new MonitorService(h.ErrorService, h.HttpService).GetMonitoringCompanies(farm)).Content.MonitoringCompanies);
        Assert.False((await h.UserService.GetLoggedInUserAsync(true)).ActiveCompanyHasMonitoringCompany);
    }

    [Fact]
    public async Task InvitesAreRecordedPerContactAndAnInviteWithoutEmailsIsRefused()
    {
        using var h = new ClientHarness();
        var (_, osi) = await SetUp(h);
        await LogIn(h, "officer@example.com");
        var properties = new MonitoredPropertiesService(h.HttpService, h.ErrorService);

        Assert.True(await properties.PostInvitesToMonitoredPropertyContacts(osi, new List<string> { "farmer@example.com" }));
        // A list holding only a blank address is refused.
        Assert.False(await properties.PostInvitesToMonitoredPropertyContacts(osi, new List<string> { " " }));

        // Only the accepted invite is recorded as a recipient.
        Assert.Equal("farmer@example.com", (await properties.GetInviteRecipients(osi)).Single().EmailAddress);
        // The one property listed is Home Block, suggested in SetUp.
        Assert.Equal("Home Block", (await properties.GetMonitoredOrSuggestedProperties(osi, true)).Single().Name);
    }

    [Fact]
    public async Task AMovementWithoutADestinationIsRefusedAndTheOsiDashboardIsForItsMembersOnly()
    {
        using var h = new ClientHarness();
        var (farm, osi) = await SetUp(h);
        // Opting in first means the movement below fails on its blank destination rather than as
        // Forbidden.
        await new MonitorService(h.ErrorService, h.HttpService).Approve(farm, osi);

        var missing = await new MovementsService(h.HttpService, h.ErrorService).ReportMovement(Move(osi, "A1", " ", DateTime.UtcNow));
        Assert.Equal(ErrorCode.PleaseSelectAnOption, missing.ErrorCodes.Single());

        // The farmer, still logged in, calls the endpoint directly and is refused for not being in
        // the OSI company.
        var notOsi = await h.HttpService.Get<List<ConnectionCountsForDateDto>>($"Movements/{osi}/DailyCounts");
        Assert.Contains(ErrorCode.Forbidden, notOsi.ErrorCodes);
    }

    [Fact]
    public async Task TheAddMovementDialogTakesASingleChoiceAnswer()
    {
        using var h = new ClientHarness();
        // Logging in as the admin is all the dialog needs here.
        await LogIn(h, ClientHarness.AdminEmail);
        await using var ctx = h.Components();
        // A Multiple question with two options; only Soil is picked below.
        var question = new GetFormTemplateQuestionDto { Title = "Material", Tag = "material", QuestionType = FormQuestionType.Multiple, Options = new() { "Soil", "Water" } };
        var dialog = ctx.Render<AddMovementDialog>(p => p.Add(x => x.IsVisible, true).Add(x => x.Questions, new List<GetFormTemplateQuestionDto> { question }));

        // WaitForAssertion retries until exactly one Soil chip exists, then clicks it.
        dialog.WaitForAssertion(() => dialog.FindAll(".mud-chip").Single(c => c.TextContent == "Soil").Click(), TimeSpan.FromSeconds(30));
        dialog.FindAll("button").Single(b => b.TextContent.Contains(Resource.Save)).Click();

        // Save still fails on the missing source property, but the material question, answered by
        // the chip, is not reported as required.
        dialog.WaitForAssertion(() => Assert.Contains(Resource.SourcePropertyIsRequired, dialog.Markup));
        Assert.DoesNotContain($"Material {Resource.IsRequired}", dialog.Markup);
    }
}
