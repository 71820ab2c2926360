/*
 * Tests the kiosk and phone check-in flows against one kiosk. SetUpKiosk logs in as the harness
 * admin, creates a company, PUTs a kiosk setup for the fixed PropertyId as raw JSON, and returns
 * the auth code cut from the returned kiosk URL. The tests then pass that code to
 * KioskContentService and KioskService, or render kiosk pages with bUnit. One test sets a private
 * field and calls a private method through reflection to run the page's timed check at once. The
 * last tests use a property added through PropertyService, or render a dialog without any setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Pages.Kiosk;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Kiosk;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using BriroBex.Portable.Common.Enums;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Logon;
using Portable.Dtos.Risk;
using Portable.Dtos.Users;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class KioskTests
{
    /// <summary>
    /// Used by SetUpKiosk and by each test that works on its kiosk; the risks-and-monitoring test
    /// uses a property it adds itself.
    /// </summary>
    private const long PropertyId = 9001;

    /// <summary>Logs in as the admin, creates a company and sets up the kiosk of a property as the property side would.</summary>
    internal static async Task<string> SetUpKiosk(ClientHarness h, bool notifyHost = false)
    {
        // The admin logs in first, so the company creation and the setup PUT below both run as
        // that user.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        // The new company's id comes back in Content and becomes the setup's CompanyId.
        var company = await h.HttpService.Post<long?>("companies/create", new { Name = "Green Acres Ltd" });
        // Question 101 notifies on a Yes answer and job 301 is the only job; tests reuse these ids
        // in their answers, job choices and assertions.
        var setup = new
        {
            PropertyName = "Green Acres Farm", CompanyId = company.Content, KioskFeatureEnabled = true, IsNotifyHostEnabled = notifyHost,
            CheckInQuestions = new[] { new CheckInQuestionDto { Id = 101, Text = "Unwell?", OrderNum = 1, NotifyOnYesNo = YesOrNoOption.Yes } },
            Jobs = new[] { new JobDto { Id = 301, Name = "Delivery" } }
        };
        // The setup goes through the raw HttpClient as Newtonsoft JSON rather than through a
        // client service.
        var response = await h.Http.PutAsync($"api/Kiosk/{PropertyId}/Setup", new StringContent(JsonConvert.SerializeObject(setup), Encoding.UTF8, "application/json"));
        var settings = JsonConvert.DeserializeObject<Response<KioskSettingsDto>>(await response.Content.ReadAsStringAsync()).Content;
        // The auth code is the URL's last path segment: a KioskUrl ending in /xyz gives xyz.
        return settings.KioskUrl.Split('/').Last();
    }

    /// <summary>
    /// Registers through the kiosk service for the fixed property and converts the returned DTO
    /// into the model the kiosk flow keeps as CurrentUser.
    /// </summary>
    internal static async Task<KioskUserModel> Register(KioskService kiosk, string authCode, string name, string email) =>
        (await kiosk.RegisterUser($"{PropertyId}", authCode, new CreatingKioskUserDto { FirstName = name, Email = email })).Content.ToModel();

    [Fact]
    public async Task KioskShowsThePropertyThenAVisitorRegistersChecksInAndOut()
    {
        using var h = new ClientHarness();
        var authCode = await SetUpKiosk(h);
        var content = new KioskContentService(h.HttpService, h.ErrorService);
        var kiosk = new KioskService(h.HttpService, h.ErrorService);

        Assert.True(await content.CheckVersionAndContent(PropertyId, authCode, h.Navigation, false));
        Assert.Equal("Green Acres Farm", await content.GetCurrentPropertyName($"{PropertyId}", authCode));
        Assert.Equal("Unwell?", (await content.CheckInQuestions($"{PropertyId}", authCode)).Single().Text);

        kiosk.CurrentUser = await Register(kiosk, authCode, "Jane", "jane@example.com");
        // The visitor picks job 301 and answers No to question 101, so the check-in raises no
        // notifiable answer.
        kiosk.CurrentUser.SelectedJob = new JobDto { Id = 301, Name = "Delivery" };
        kiosk.CurrentUser.QuestionAnswers = new() { new() { QuestionId = 101, SelectedOption = YesOrNoOption.No } };
        // The flow state comes from the server's setup and decides where CheckInAndNavigate sends
        // the visitor.
        var flow = await content.GetKioskFlowState($"{PropertyId}", authCode);
        await kiosk.CheckInAndNavigate(PropertyId, authCode, h.Navigation, flow, true);

        // The kiosk route is /kiosk/{id}/{code}/...; the link flow in a later test uses
        // /checkin/{id}/{code}/... instead.
        Assert.EndsWith($"/kiosk/{PropertyId}/{authCode}/checkin/success", h.Navigation.Uri);
        Assert.True(await kiosk.IsUserCheckedIn($"{PropertyId}", authCode, "jane@example.com"));
        var again = (await kiosk.GetUserByEmail($"{PropertyId}", authCode, "jane@example.com")).Content;
        // Checking in records the chosen job in RecentJobs and sets the induction time on the
        // visitor.
        Assert.Equal(301, again.RecentJobs.Single().Id);
        Assert.NotNull(again.InductionLastUpdatedUtc);

        var list = (await kiosk.GetCheckOutList($"{PropertyId}", authCode)).Content;
        Assert.Equal("Jane", list.Single().FirstName);
        // Every visitor in the list is checked out together by UserId, after which the list must
        // be empty.
        Assert.True((await kiosk.CreateCheckOut($"{PropertyId}", authCode, list.Select(v => v.UserId).ToList())).Content);
        Assert.Empty((await kiosk.GetCheckOutList($"{PropertyId}", authCode)).Content);
    }

    [Fact]
    public async Task TheTimedCheckShowsAQrCodeTurnedOnSinceTheLastCheck()
    {
        using var h = new ClientHarness();
        var authCode = await SetUpKiosk(h);
        await using var ctx = h.Components();
        // The map is stubbed out, and the content stub prints PropertyName and IsQrVisible, so the
        // markup shows exactly what the page passes down.
        ctx.ComponentFactories.AddStub<KioskHomeMap>();
        ctx.ComponentFactories.AddStub<KioskHomeContent>(p => $"<p>{p.Get(x => x.PropertyName)} qr:{p.Get(x => x.IsQrVisible)}</p>");
        var page = ctx.Render<KioskHomePage>(p => p.Add(x => x.PropertyId, PropertyId).Add(x => x.AuthCode, authCode));
        // The first wait confirms the initial load, with QR check-in still off.
        page.WaitForAssertion(() => Assert.Contains("Green Acres Farm qr:False", page.Markup), TimeSpan.FromSeconds(30));

        // The property side turns the QR check-in on; fifteen minutes later the timer's check runs, well past the
        // content service's five-minute pause between checks.
        var companyId = h.Store.FindKiosk(PropertyId, authCode).Setup.CompanyId;
        // This second setup turns QR check-in on; it omits the questions and jobs sent by
        // SetUpKiosk.
        var setup = new { PropertyName = "Green Acres Farm", CompanyId = companyId, KioskFeatureEnabled = true, IsQrCheckInEnabled = true };
        await h.Http.PutAsync($"api/Kiosk/{PropertyId}/Setup", new StringContent(JsonConvert.SerializeObject(setup), Encoding.UTF8, "application/json"));
        // A null _lastVersionCheckUtc on the service the page resolves makes the next check count
        // as past the five-minute pause; SetValue throws if the registered IKioskContentService is
        // not a KioskContentService.
        typeof(KioskContentService).GetField("_lastVersionCheckUtc", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(ctx.Services.GetRequiredService<IKioskContentService>(), null);
        // The timer callback is private and takes two arguments, so it is invoked by reflection
        // with nulls, on the renderer's dispatcher through page.InvokeAsync.
        var tick = typeof(KioskHomePage).GetMethod("CheckVersionAndContentFireAndForget", BindingFlags.NonPublic | BindingFlags.Instance);
        // Invoke's result is not awaited, so the wait below is what lets the check complete and
        // the page re-render.
        await page.InvokeAsync(() => tick.Invoke(page.Instance, new object[] { null, null }));

        page.WaitForAssertion(() => Assert.Contains("Green Acres Farm qr:True", page.Markup), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public async Task AWrongAuthCodeSendsTheKioskToForbidden()
    {
        using var h = new ClientHarness();
        await SetUpKiosk(h);
        var content = new KioskContentService(h.HttpService, h.ErrorService);

        // A wrong code makes the check return false and navigate to /403.
        Assert.False(await content.CheckVersionAndContent(PropertyId, "not-the-code", h.Navigation, false));
        Assert.EndsWith("/403", h.Navigation.Uri);
    }

    [Fact]
    public async Task RegisteringATakenEmailFailsAndAYesThatNotifiesIsRemembered()
    {
        using var h = new ClientHarness();
        var authCode = await SetUpKiosk(h);
        var kiosk = new KioskService(h.HttpService, h.ErrorService);
        kiosk.CurrentUser = await Register(kiosk, authCode, "Jane", "jane@example.com");

        // The email differs from Jane's only in letter case and is still refused as taken.
        var taken = await kiosk.RegisterUser($"{PropertyId}", authCode, new CreatingKioskUserDto { FirstName = "Other", Email = "JANE@example.com" });
        Assert.NotEmpty(taken.ErrorCodes);

        // Yes to question 101, which SetUpKiosk marked as notifying on Yes, so the stored answer
        // is flagged as notifiable.
        kiosk.CurrentUser.QuestionAnswers = new() { new() { QuestionId = 101, SelectedOption = YesOrNoOption.Yes } };
        await kiosk.CheckInAndNavigate(PropertyId, authCode, h.Navigation, new KioskStateFlowDto(), false);
        var previous = (await kiosk.GetUserByEmail($"{PropertyId}", authCode, "jane@example.com")).Content.PreviousQuestionAnswers.Single();
        Assert.True(previous.IsNotifiableAnswer);
    }

    [Fact]
    public async Task CheckOutOfNobodyCheckedInIsRefused()
    {
        using var h = new ClientHarness();
        var authCode = await SetUpKiosk(h);
        var kiosk = new KioskService(h.HttpService, h.ErrorService);

        // Id 12345 belongs to no visitor, since nobody registered or checked in during this test.
        var response = await kiosk.CreateCheckOut($"{PropertyId}", authCode, new List<long> { 12345 });
        Assert.NotEmpty(response.ErrorCodes);
    }

    [Fact]
    public async Task APhoneChecksInByLinkAndIsSentToWhoTheyVisit()
    {
        using var h = new ClientHarness();
        var authCode = await SetUpKiosk(h, notifyHost: true);
        // IsCheckInLink makes navigation use the /checkin/... routes of the phone link instead of
        // the kiosk's own.
        var kiosk = new KioskService(h.HttpService, h.ErrorService) { IsCheckInLink = true };
        kiosk.CurrentUser = await Register(kiosk, authCode, "Tom", "tom@example.com");
        kiosk.CurrentUser.QuestionAnswers = new() { new() { QuestionId = 101, SelectedOption = YesOrNoOption.No } };

        // With WhoAreYouHereToSeeEnabled set, the check-in ends on the page for choosing whom the
        // visitor came to see.
        await kiosk.CheckInAndNavigate(PropertyId, authCode, h.Navigation, new KioskStateFlowDto { WhoAreYouHereToSeeEnabled = true }, false);

        Assert.EndsWith($"/checkin/{PropertyId}/{authCode}/visiting", h.Navigation.Uri);
        // The visitor is already in the check-out list before choosing a host.
        Assert.Equal("Tom", (await kiosk.GetCheckOutList($"{PropertyId}", authCode)).Content.Single().FirstName);
    }

    [Fact]
    public async Task TheKioskJoinsThePropertysRisksBoundaryQrCodeHostsAndMonitoringCompanies()
    {
        using var h = new ClientHarness();
        var farm = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var propertyId = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        await new PropertyRiskService(h.HttpService, h.ErrorService).CreatePublicRisk(propertyId, new RiskCreateDto { Title = "Bull in paddock" });
        await new KioskSettingsService(h.HttpService, h.ErrorService).UpdateNotifyHostSetting(propertyId, true);
        long osi;
        // The monitoring company is added directly to the store, under its lock, and marked
        // IsOsiCompany; its id is copied out for use after the lock.
        lock (h.Store.Lock)
        {
            var company = h.Store.AddCompany("Regional Biosecurity", h.Store.FindUser(ClientHarness.AdminEmail));
            company.IsOsiCompany = true;
            osi = company.Id;
        }
        // Approving the link between the farm company and osi is what makes osi appear among the
        // kiosk's monitoring companies.
        await new MonitorService(h.ErrorService, h.HttpService).Approve(farm, osi);
        // The kiosk of the new property comes from VisitorsTests.KioskOf rather than SetUpKiosk,
        // so PropertyId is not used here.
        var authCode = await VisitorsTests.KioskOf(h, propertyId);
        var content = new KioskContentService(h.HttpService, h.ErrorService);
        var kiosk = new KioskService(h.HttpService, h.ErrorService);

        Assert.Equal("Bull in paddock", (await content.GetAllRiskDtos(propertyId, authCode)).Single().Title);
        Assert.Single((await content.GetPropertyBoundary(propertyId, authCode)).GeoFence.Features);
        Assert.StartsWith("data:image/png;base64,", await content.GetQrCode($"{propertyId}", authCode));
        Assert.True((await content.GetKioskFlowState($"{propertyId}", authCode)).WhoAreYouHereToSeeEnabled);
        // The admin is the only host returned, and the host entry's Key is their user id.
        Assert.Equal(h.Store.FindUser(ClientHarness.AdminEmail).Id, (await content.GetPropertyHosts($"{propertyId}", authCode)).Single().Key);
        Assert.Equal(osi, (await content.GetMonitoringCompanies($"{propertyId}", authCode)).Single().CompanyId);

        // A visitor is registered with only a first name; the returned id is used in the movement
        // report.
        var visitor = (await kiosk.RegisterUser($"{propertyId}", authCode, new CreatingKioskUserDto { FirstName = "Tom" })).Content;
        await kiosk.ReportMovementFromKiosk(propertyId, authCode, new KioskReportedMovementDto
            { MonitoringCompanyId = osi, KioskUserId = visitor.Id, SourcePropertyIndustryId = "A1", CreatedUtc = DateTime.UtcNow });
        // The reported movement shows up as a count of 1 in the daily connection counts for osi.
        Assert.Equal(1, (await new OsiDashboardService(h.HttpService, h.ErrorService, h.UserService).GetDailyConnectionCounts(osi)).Single().RecordedMovementsCount);
    }

    [Fact]
    public async Task TheGroupDialogReopensWithTheCountAndOkSendsIt()
    {
        using var h = new ClientHarness();
        await using var ctx = h.Components();
        var sent = new List<int>();
        // The dialog starts with 3 other visitors, and every value the change callback sends is
        // collected in sent.
        var dialog = ctx.Render<KioskGroupDialog>(p => p.Add(x => x.NumOfOtherVisitors, 3).Add(x => x.NumOfOtherVisitorsChanged, n => sent.Add(n)));

        // Show() completes only when a button is pressed, so its task is kept and awaited after
        // the click.
        var shown = dialog.InvokeAsync(() => dialog.Instance.Show());
        // The assertion retries until an enabled OK button exists, then clicks it.
        dialog.WaitForAssertion(() => dialog.FindAll("button").Single(b => b.TextContent.Contains(Resource.Ok) && !b.HasAttribute("disabled")).Click());

        Assert.Equal(ConfirmationDialog.DialogResult.Yes, await shown);
        // The callback receives the unchanged count of 3 once, on OK.
        Assert.Equal(3, sent.Single());
    }
}
