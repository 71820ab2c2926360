/*
 * Drives the account set-up flows end to end through the client services against the store that
 * ClientHarness holds: suggested properties reaching their owner and being linked, claiming the
 * properties of a deleted company, the dashboard figures, join requests, and two rendered pieces
 * of UI. Most tests build their data with SetUp. SetUp writes straight into h.Store under its lock
 * and leaves the OSI officer logged in, so each test then calls LogIn for the user it acts as.
 * Suggest writes suggestions into the store the same way, so no upload step is needed. Every test
 * makes its own harness, so no data carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using Brirobex.WebBlazor.Client.Pages.AccountSetup;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Resources;
using Bunit;
using Brirobex.WebBlazor.Client.Services;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Portable.Dtos.Incidents;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Logon;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Risk;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class AccountSetupTests
{
    /// <summary>
    /// Every user made here gets the admin's password, so LogIn needs only an email.
    /// </summary>
    private const string Password = ClientHarness.AdminPassword;

    /// <summary>A grower with a company and one property, and an OSI company whose officer is logged in.</summary>
    private static async Task<(UserRecord Grower, CompanyRecord Farm, PropertyRecord Block, CompanyRecord Osi)> SetUp(ClientHarness h)
    {
        UserRecord grower;
        CompanyRecord farm, osi;
        PropertyRecord block;
        // Direct writes to the store are made under h.Store.Lock, as every store write in these
        // tests is.
        lock (h.Store.Lock)
        {
            grower = h.Store.AddUser("grower@example.com", Password, "Gina", "Grower");
            farm = h.Store.AddCompany("Gina Orchards", grower);
            // The property belongs to farm and so to the grower; its name, North Block, is the
            // name the first test's suggestion shares.
            block = h.Store.AddProperty(farm.Id, "North Block", "1 Orchard Rd", null, "Pacific/Auckland", null, null);
            osi = h.Store.AddCompany("Regional Biosecurity", h.Store.AddUser("officer@example.com", Password, "Owen", "Officer"));
            // The flag is set after AddCompany, still inside the lock, to make this company an OSI
            // one.
            osi.IsOsiCompany = true;
        }
        // SetUp ends logged in as the officer; tests acting as the grower log in again.
        await LogIn(h, "officer@example.com");
        return (grower, farm, block, osi);
    }

    private static async Task LogIn(ClientHarness h, string email)
    {
        // The login result is not checked, so a failed login shows up only in later assertions.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = email, Password = Password });
        // The logged-in user is fetched again with true at once, so later reads of it follow the
        // user just logged in.
        await h.UserService.GetLoggedInUserAsync(true);
    }

    /// <summary>A property the OSI company suggests to the owner of the email (its upload is the biosecurity area's page).</summary>
    private static void Suggest(ClientHarness h, CompanyRecord osi, string name, string email)
    {
        lock (h.Store.Lock)
        {
            // The suggestion is stored with no reasons and with the email as given. The reasons
            // the grower sees are filled in when the suggestions are read back, as the first test
            // shows. The industry id is KPIN- plus the length of the name, e.g. KPIN-11 for North
            // Block.
            h.Store.SuggestedProperties.Add(new SuggestedPropertyDto
            {
                Id = h.Store.NextId(), SuggestingCompanyId = osi.Id, PropertyName = name, PropertyAddress = name + " Rd", Email = email,
                IndustryId = "KPIN-" + name.Length, Reasons = new List<SuggestedPropertyReasonDto>()
            });
        }
    }

    [Fact]
    public async Task UploadedSuggestionsReachTheirOwnerWhoLinksOneAndAnswersTheOsiRequest()
    {
        using var h = new ClientHarness();
        var (grower, farm, block, osi) = await SetUp(h);
        // The uppercase email still reaches the grower: the count of 2 below covers this and River
        // Flats, while Elsewhere goes to another user.
        Suggest(h, osi, "North Block", "GROWER@example.com");
        Suggest(h, osi, "River Flats", "grower@example.com");
        Suggest(h, osi, "Elsewhere", "someone@example.com");

        await LogIn(h, grower.Email);
        var suggestions = new SuggestedPropertyService(h.HttpService, h.ErrorService);
        var mine = await suggestions.GetSuggestedProperties();
        Assert.Equal(2, await suggestions.GetSuggestedPropertiesCount());
        // The suggestion named like the grower's own property is given as matching it.
        var match = mine.Single(s => s.PropertyName == "North Block");
        Assert.Equal((SuggestedPropertyReasonType.ExistingPropertyDataEntrySheet, (long?)block.Id), (match.Reasons[0].ReasonType, match.Reasons[0].SimilarPropertyId));
        Assert.Equal(SuggestedPropertyReasonType.NewPropertyOSI, mine.Single(s => s.PropertyName == "River Flats").Reasons[0].ReasonType);
        // While suggestions from the OSI company are pending, the grower's user carries that
        // company's id as a request to monitor the active company.
        Assert.Equal(osi.Id, (await h.UserService.GetLoggedInUserAsync(true)).IdOfOsiCompanyRequestingToMonitorActiveCompany);

        // Converting links the suggestion to the grower's own block. KPIN-77 given here, not the
        // suggestion's KPIN-11, is what the property then carries, and the suggestion drops out of
        // the count (2 becomes 1).
        Assert.True(await suggestions.Convert(new ConvertSuggestionToMonitorDto(match.Id, grower.Id, match.Email, null, osi.Id, block.Id, "KPIN-77")));
        Assert.Equal("KPIN-77", (await h.UserService.GetPropertiesWithIndustryIdsForUser()).Single().IndustryIds.Single().IndustryId);
        Assert.Equal(1, await suggestions.GetSuggestedPropertiesCount());

        // Opting in to sharing answers the request; the company keeps its monitoring company.
        await new MonitorService(h.ErrorService, h.HttpService).Approve(farm.Id, osi.Id);
        var user = await h.UserService.GetLoggedInUserAsync(true);
        Assert.Null(user.IdOfOsiCompanyRequestingToMonitorActiveCompany);
        Assert.True(user.ActiveCompanyHasApprovedMonitoringCompany && user.ActiveCompanyHasMonitoringCompany);
    }

    [Fact]
    public async Task SkippingEverySuggestionAndChoosingFinishMovesTheSetUpOn()
    {
        using var h = new ClientHarness();
        var (grower, farm, _, osi) = await SetUp(h);
        // One suggestion is enough to give the page something to skip.
        Suggest(h, osi, "River Flats", grower.Email);
        await LogIn(h, grower.Email);
        // The approval happens before the page renders, so the monitoring request is already
        // answered when the page opens.
        await new MonitorService(h.ErrorService, h.HttpService).Approve(farm.Id, osi.Id);
        await using var ctx = h.Components();
        var navigation = ctx.Services.GetRequiredService<NavigationManager>();
        // The location is set to the page's address before rendering, as a router would have done.
        navigation.NavigateTo("/Setup/SuggestedProperties/Link");
        var page = ctx.Render<LinkSuggestedPropertiesPage>();
        // The router would replace the page on navigation; here it is disposed the same way.
        var movedTo = new TaskCompletionSource<string>();
        // The handler is attached after the render, so only navigation caused by the clicks below
        // is caught; TrySetResult returns false instead of throwing on a second navigation.
        navigation.LocationChanged += (_, e) =>
        {
            _ = ctx.DisposeComponentsAsync();
            movedTo.TrySetResult(e.Location);
        };

        // WaitForAssertion retries the click until exactly one Skip all button exists, because
        // Single throws while the page is still loading; 30 seconds bounds the wait.
        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains(Resource.SkipAll)).Click(), TimeSpan.FromSeconds(30));
        // Skipping all opens a dialog, and Finish is looked for only once the dialog is there.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".base-dialog")), TimeSpan.FromSeconds(30));
        // The match is on the exact trimmed text, so buttons that merely contain the word are not
        // picked.
        page.FindAll("button").Single(b => b.TextContent.Trim() == Resource.Finish).Click();

        // WaitAsync makes the test fail after 30 seconds, instead of hanging, if no navigation
        // happens.
        Assert.DoesNotContain("SuggestedProperties/Link", await movedTo.Task.WaitAsync(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public async Task SuggestionsAreLinkedOnlyToTheOwnersOwnProperties()
    {
        using var h = new ClientHarness();
        var (grower, _, _, osi) = await SetUp(h);
        Suggest(h, osi, "North Block", grower.Email);
        PropertyRecord othersProperty;
        lock (h.Store.Lock)
        {
            // This property belongs to the OSI company, not to the grower's farm.
            othersProperty = h.Store.AddProperty(osi.Id, "Not Gina's", null, null, null, null, null);
        }

        await LogIn(h, grower.Email);
        var suggestion = Assert.Single(await new SuggestedPropertyService(h.HttpService, h.ErrorService).GetSuggestedProperties());
        // Convert reports false for a property outside the grower's companies.
        Assert.False(await new SuggestedPropertyService(h.HttpService, h.ErrorService)
            .Convert(new ConvertSuggestionToMonitorDto(suggestion.Id, grower.Id, grower.Email, null, osi.Id, othersProperty.Id, null)));
        // No monitored-property entry is made for the OSI company, so the refused link left
        // nothing behind.
        Assert.DoesNotContain(osi.Id, h.Store.OsiMonitoredPropertyIds.Keys);
    }

    [Fact]
    public async Task PropertiesOfADeletedCompanyAreClaimedByItsAdminIntoTheirNewCompany()
    {
        using var h = new ClientHarness();
        var (grower, farm, block, _) = await SetUp(h);
        // Marking the grower's company deleted is all it takes to make its property claimable.
        farm.IsDeleted = true;

        await LogIn(h, grower.Email);
        var claimable = new ClaimablePropertyService(h.HttpService, h.ErrorService);
        Assert.Equal(block.Id, Assert.Single(await claimable.GetUnclaimedPropertiesForUser()).Id);
        // The new company is made through the raw endpoint, whose content is the new company's id.
        var newCompany = (await h.HttpService.Post<long?>("companies/create", new { Name = "Gina Orchards 2" })).Content.Value;

        Assert.True(await claimable.ClaimPropertiesForUser(new List<long> { block.Id }));
        // The claim moves the block into the company just made.
        Assert.Equal(newCompany, block.OwningCompanyId);
        // With its one property claimed, the user has nothing left to claim.
        Assert.False(await claimable.UserHasAnyClaimableProperties());
    }

    [Fact]
    public async Task DashboardFiguresFollowFromTheCompanysRecords()
    {
        using var h = new ClientHarness();
        var (grower, farm, block, osi) = await SetUp(h);
        var weekAgo = DateTime.UtcNow.AddDays(-7);
        // Risks: 1 is New and 30 days old, 2 is Mitigating and new, 3 is deleted. Incidents: 4 is
        // on the block but 30 days old, 5 has no property, 6 is the OSI company's. Visits: 7 is
        // the grower's, checked in now and not out; 8 is user 99's, from 20 days ago and checked
        // out.
        lock (h.Store.Lock)
        {
            var old = DateTime.UtcNow.AddDays(-30);
            h.Store.Risks.Add(new RiskRecord { Id = 1, PropertyId = block.Id, Risk = new RiskDto { MitigationState = RiskMitigationState.New, CreatedUtc = old } });
            h.Store.Risks.Add(new RiskRecord { Id = 2, PropertyId = block.Id, Risk = new RiskDto { MitigationState = RiskMitigationState.Mitigating, CreatedUtc = DateTime.UtcNow } });
            h.Store.Risks.Add(new RiskRecord { Id = 3, PropertyId = block.Id, IsDeleted = true, Risk = new RiskDto { CreatedUtc = DateTime.UtcNow } });
            h.Store.Incidents.Add(new IncidentRecord { Id = 4, PropertyId = block.Id, CompanyId = farm.Id, Incident = new IncidentDto { ReportedUtc = old } });
            h.Store.Incidents.Add(new IncidentRecord { Id = 5, CompanyId = farm.Id, Incident = new IncidentDto { ReportedUtc = DateTime.UtcNow } });
            h.Store.Incidents.Add(new IncidentRecord { Id = 6, CompanyId = osi.Id, Incident = new IncidentDto { ReportedUtc = DateTime.UtcNow } });
            h.Store.Visits.Add(new VisitRecord { Id = 7, PropertyId = block.Id, UserId = grower.Id, CheckInUtc = DateTime.UtcNow, CheckIn = new KioskCheckInRequestDto { NumOfOtherVisitors = 2 } });
            h.Store.Visits.Add(new VisitRecord { Id = 8, PropertyId = block.Id, UserId = 99, CheckInUtc = DateTime.UtcNow.AddDays(-20), CheckOutUtc = DateTime.UtcNow.AddDays(-20) });
        }
        await LogIn(h, grower.Email);
        // A browser whose culture writes dates with another calendar still sends the date the server reads.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        var dashboard = new DashboardService(h.HttpService, h.ErrorService);

        // Out of the three risk records, the block's single row shows 1 unmanaged risk and 1 new
        // reported since weekAgo.
        var risks = Assert.Single(await dashboard.GetRiskCount(weekAgo, farm.Id));
        Assert.Equal((block.Id, 1, 1), (risks.PropertyId, risks.UnManagedRisks, risks.NewReportedRisks));
        var incidents = await dashboard.GetIncidentCount(weekAgo, farm.Id);
        // Incident 4 counts in the block's total but, reported 30 days ago, not as new. Incident 5
        // has no property and lands in the null row as both. Incident 6 is the OSI company's and
        // does not add to the null row.
        Assert.Equal((1, 0), incidents.Where(i => i.PropertyId == block.Id).Select(i => (i.TotalIncidents, i.NewIncidents)).Single());
        Assert.Equal((1, 1), incidents.Where(i => i.PropertyId == null).Select(i => (i.TotalIncidents, i.NewIncidents)).Single());
        // Only visit 7 falls after weekAgo, and its two other visitors do not raise the count
        // above 1.
        var checkIn = Assert.Single(await dashboard.GetCheckInCounts(weekAgo, farm.Id));
        Assert.Equal((1, DateTime.UtcNow.Date), (checkIn.CheckInCount, checkIn.Day));
        // The grower is the farm's only member and is on site through visit 7, which has no
        // check-out; user 99 is not counted.
        var team = (await dashboard.GetTeamLocatorCounts(farm.Id)).Content;
        Assert.Equal((1, 1, 0), (team.TotalMembersCount, team.OnsiteMembersCount, team.OverdueMembersCount));
        // The grower is not a member of the OSI company, so its team figures are refused.
        Assert.Contains(ErrorCode.Forbidden, (await dashboard.GetTeamLocatorCounts(osi.Id)).ErrorCodes);
    }
    [Fact]
    public async Task ARequestToJoinIsWhatTheSetUpFlowFindsPending()
    {
        using var h = new ClientHarness();
        var (_, farm, _, _) = await SetUp(h);
        var companies = new CompanyService(h.HttpService, h.ErrorService, h.UserService);

        Assert.False(await companies.MembershipExists(farm.Id, CompanyMembershipStatus.PendingApproval));
        // The request is made by the officer, who is still logged in from SetUp and is not a
        // member of the farm.
        Assert.True(await companies.RequestToJoinCompany(farm.Id));
        // The set-up flow checks this to send the user to the request-sent page rather than back to the join page.
        Assert.True(await companies.MembershipExists(farm.Id, CompanyMembershipStatus.PendingApproval));
        // A pending request does not add the farm to the user's companies.
        Assert.DoesNotContain((await h.UserService.GetLoggedInUserAsync(true)).Companies, c => c.Id == farm.Id);
    }

    [Fact]
    public async Task SuggestedPropertiesPositionBadgeRendersInGray()
    {
        // The suggested-properties page shows its "1/2" position in a gray badge, which threw before.
        await using var ctx = new BunitContext();
        // The badge is rendered on its own, without the harness, and the gray colour gives the
        // op-badge-color-gray class.
        var badge = ctx.Render<OpBadge>(p => p.Add(x => x.Text, "1/2").Add(x => x.Color, BadgeColor.Gray));
        Assert.Contains("op-badge-color-gray", badge.Markup);
        Assert.Contains("1/2", badge.Markup);
    }
}
