/*
 * Checks visitors in through the kiosk client services, then tests the company's who's-here list,
 * its counts and property induction against the in-process server. KioskOf reads a property's
 * kiosk settings and uses the last segment of the kiosk URL as its auth code. CheckIn uses that
 * code to register a visitor or look up a known one. It sets the visitor as the kiosk's current
 * user, fetches the flow state and checks them in. Login, company and property setup come from
 * TasksTests and PropertyTests helpers, and one test edits the server Store directly under its
 * lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Kiosk;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Documents;
using Portable.Dtos.Users;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class VisitorsTests
{
    /// <summary>The auth code of the property's kiosk, which reading its kiosk settings sets up.</summary>
    internal static async Task<string> KioskOf(ClientHarness h, long propertyId) =>
        (await new KioskSettingsService(h.HttpService, h.ErrorService).GetKioskSettingsInfo(propertyId)).KioskUrl.Split('/').Last();

    /// <summary>Checks a visitor in at the kiosk: registers a new one, or finds a known one by email.</summary>
    internal static async Task CheckIn(ClientHarness h, long propertyId, string authCode, string name, string email, bool isKnown = false)
    {
        var kiosk = new KioskService(h.HttpService, h.ErrorService);
        // CheckInAndNavigate takes no user argument, so the visitor reaches it through
        // CurrentUser, which is set first.
        kiosk.CurrentUser = isKnown
            ? (await kiosk.GetUserByEmail($"{propertyId}", authCode, email)).Content.ToModel()
            : (await kiosk.RegisterUser($"{propertyId}", authCode, new CreatingKioskUserDto { FirstName = name, Email = email })).Content.ToModel();
        // The flow state is fetched for every check-in and handed to the check-in call.
        var flow = await new KioskContentService(h.HttpService, h.ErrorService).GetKioskFlowState($"{propertyId}", authCode);
        await kiosk.CheckInAndNavigate(propertyId, authCode, h.Navigation, flow, true);
    }

    [Fact]
    public async Task WhosHereIsEmptyWithNoCheckIns()
    {
        using var h = new ClientHarness();
        // The company has no property and so no check-ins, which leaves its visitor list empty.
        var companyId = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);

        var visitors = await new CompanyService(h.HttpService, h.ErrorService, h.UserService).GetCompanyVisitors(companyId, null);

        Assert.Empty(visitors);
    }

    [Fact]
    public async Task WhosHereListsWhoIsCheckedInNewestFirstWithTheCounts()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var farm = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Green Acres Farm");
        var authCode = await KioskOf(h, farm);
        await CheckIn(h, farm, authCode, "Ana", "ana@example.com");
        await CheckIn(h, farm, authCode, "Ben", "ben@example.com");
        await CheckIn(h, farm, authCode, "Mia", "mia@example.com");
        // Ben is looked up by email and checked out, so only Ana and Mia stay checked in.
        var ben = (await new KioskService(h.HttpService, h.ErrorService).GetUserByEmail($"{farm}", authCode, "ben@example.com")).Content.Id;
        await new KioskService(h.HttpService, h.ErrorService).CreateCheckOut($"{farm}", authCode, new() { ben });
        var companies = new CompanyService(h.HttpService, h.ErrorService, h.UserService);

        var visitors = await companies.GetCompanyVisitors(companyId, null);
        var counts = await companies.GetCompanyVisitorsCounts(companyId);

        // Mia checked in after Ana, so newest first gives Mia then Ana, with a count of 2 for the
        // farm; a limit of 1 keeps only Mia.
        Assert.Equal(new[] { "Mia", "Ana" }, visitors.Select(v => v.FullName));
        Assert.All(visitors, v => Assert.Equal(("Green Acres Farm", VisitorType.External, ArrivalEventStatus.CheckedIn), (v.PropertyName, v.VisitorType, v.ArrivalEventStatus)));
        Assert.Equal(2, counts.Single(c => c.PropertyId == farm).CheckInCount);
        Assert.Equal("Mia", (await companies.GetCompanyVisitors(companyId, 1)).Single().FullName);
    }

    [Fact]
    public async Task TheCompanysOwnPeopleAreInternalVisitorsAndOtherCompaniesSeeNone()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var farm = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Green Acres Farm");
        // The admin's own email is looked up rather than registered, and the company's own user is
        // listed as Internal.
        await CheckIn(h, farm, await KioskOf(h, farm), "System", ClientHarness.AdminEmail, isKnown: true);
        var companies = new CompanyService(h.HttpService, h.ErrorService, h.UserService);

        Assert.Equal(VisitorType.Internal, (await companies.GetCompanyVisitors(companyId, null)).Single().VisitorType);
        // Logging in with a second company makes it active, and it sees none of the first
        // company's visitors.
        var other = await PropertyTests.LogInWithCompany(h, "Valley Contractors");
        Assert.Empty(await companies.GetCompanyVisitors(other, null));
    }

    [Fact]
    public async Task APaidPropertysVisitorsAreInductedByItsAdminAndTheInductionCanBeUndone()
    {
        using var h = new ClientHarness();
        await PropertyTests.LogInWithCompany(h, "Green Acres");
        var farm = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Green Acres Farm");
        await CheckIn(h, farm, await KioskOf(h, farm), "Ana", "ana@example.com");
        var visitors = new VisitorService(h.HttpService, h.ErrorService);
        var ana = (await visitors.VisitorOverview(farm)).Single();
        // Open views hear only of the changes the server accepted.
        var changes = new List<bool>();
        // Each raised event records its Revert flag, so the list shows which changes were reported
        // and in what order.
        visitors.InductionUpdated += (_, e) => changes.Add(e.Revert);
        visitors.VerificationUpdated += (_, e) => changes.Add(e.Revert);

        // The farm is not yet paid, so this induction is not applied and the overview still shows
        // Ana as not inducted.
        await visitors.VisitorInduction(farm, new InductVisitorDto { VisitingUserId = ana.VisitingUserId });
        Assert.False((await visitors.VisitorOverview(farm)).Single().IsInducted);
        lock (h.Store.Lock)
        {
            // Marks the farm as paid directly in the server store, under its lock.
            h.Store.PaidPropertyIds.Add(farm);
        }
        await visitors.VisitorInduction(farm, new InductVisitorDto { VisitingUserId = ana.VisitingUserId });
        var inducted = await visitors.VisitorDetails(farm, ana.VisitingUserId);
        await visitors.VisitorInduction(farm, new InductVisitorDto { VisitingUserId = ana.VisitingUserId, Revert = true });
        // Ana shared no document, so there is none to verify.
        await visitors.VisitorDocumentVerification(farm, new VerifyDocumentDto { VisitingUserId = ana.VisitingUserId });

        // Only the accepted induction (false) and its revert (true) raised events; the unpaid
        // attempt and the verification with nothing to verify raised none.
        Assert.Equal(new[] { false, true }, changes);
        // ana is the overview read before any induction, so it keeps false.
        Assert.False(ana.IsInducted);
        // The details read between induction and revert name the admin as the inducer.
        Assert.Equal((true, "System Administrator"), (inducted.IsInducted, inducted.InductedByName));
        Assert.False((await visitors.VisitorOverview(farm)).Single().IsInducted);
    }
}
