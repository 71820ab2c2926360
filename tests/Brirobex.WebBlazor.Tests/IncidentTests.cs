/*
 * Checks incident handling from the client side: each test builds a fresh ClientHarness, logs in
 * with a company through the PropertyTests helpers, then drives IncidentService or renders
 * incident components with bUnit. Results are read back through the service's own list calls or
 * from rendered markup. The plan flag for a company is written into h.Store directly, under its
 * Lock, and the logged-in user is then fetched again before the page renders.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Incidents;
using Brirobex.WebBlazor.Client.Pages.Companies;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Bunit;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class IncidentTests
{
    [Fact]
    public async Task ReportedIncidentsAreListedEditedAndArchived()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var propertyId = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        var incidents = new IncidentService(h.HttpService, h.ErrorService);

        // The fall belongs to a property through PropertyId, while the van belongs to the company
        // through ForCompanyId.
        var fall = await incidents.CreateIncident(new CreateIncidentDto { PropertyId = propertyId, Title = "Fall from ladder", Description = "Shed roof" });
        await incidents.CreateIncident(new CreateIncidentDto { ForCompanyId = companyId, Title = "Van scraped" });
        // PropertyId is sent again with the new title and status; the archived record checked
        // below shows the new title and the Closed status.
        await incidents.UpdateIncident(fall.Id, new UpdateIncidentDto { PropertyId = propertyId, Title = "Fall from step ladder", Status = IncidentStatus.Closed });
        await incidents.Archive(fall.Id);

        Assert.Equal("Van scraped", (await incidents.GetCompanyIncidentList(companyId)).Single().Title);
        var archived = (await incidents.GetPropertyIncidentsArchive(propertyId)).Single();
        // One tuple compares three fields at once; PropertyName comes from the property added as
        // "Top Farm".
        Assert.Equal(("Fall from step ladder", "Top Farm", IncidentStatus.Closed), (archived.Title, archived.PropertyName, archived.Status));
        // Once archived, the fall no longer shows in the property's live list.
        Assert.Empty(await incidents.GetPropertyIncidentList(propertyId));
    }

    [Fact]
    public async Task OnlyAMemberOfTheCompanyCanManageAnIncident()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var incidents = new IncidentService(h.HttpService, h.ErrorService);
        // Ann is written straight into the store and never joins the company, so she is the
        // non-member.
        var stranger = h.Store.AddUser("ann@example.com", "Secret123!", "Ann", "Other");
        var van = await incidents.CreateIncident(new CreateIncidentDto { ForCompanyId = companyId, Title = "Van scraped" });

        // A title of only whitespace makes CreateIncident return null instead of throwing.
        Assert.Null(await incidents.CreateIncident(new CreateIncidentDto { ForCompanyId = companyId, Title = " " }));
        Assert.False(await incidents.SetManager(van.Id, stranger.Id));
        // Single() also asserts that the logged-in admin is the only manager candidate for the
        // van.
        var admin = (await incidents.GetManagerCandidatesForExistingIncident(van.Id, null)).Single();
        Assert.True(await incidents.SetManager(van.Id, admin.UserId));
        // The manager set above is read back from the company list, not from SetManager's result.
        Assert.Equal(admin.UserId, (await incidents.GetCompanyIncidentList(companyId)).Single().Manager.UserId);
    }

    /// <summary>
    /// Each row names text that must appear and text that must not: the paywall wording when the
    /// plan lacks incidents, and the rows' type title when it has them.
    /// </summary>
    [Theory]
    [InlineData(false, "Upgrade to Teams Essentials", "Van scraped")]
    [InlineData(true, "Rollover", "Upgrade to Teams Essentials")]
    public async Task CompanyIncidentsShowThePaywallUnlessThePlanHasThem(bool planHasIncidents, string shown, string notShown)
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var incidents = new IncidentService(h.HttpService, h.ErrorService);
        // Made as the incident form makes them; a row's second line is its type title ("Rollover"), so the wait
        // below sees each row rendered whole.
        await incidents.CreateIncident(await new IncidentModel { CompanyId = companyId, Title = "Van scraped" }.ToCreateDto());
        await incidents.CreateIncident(await new IncidentModel
        {
            CompanyId = companyId, Title = "Quad bike tipped", IncidentTypes = { IncidentType.OtherDescribe }, OtherIncidentType = "Rollover"
        }.ToCreateDto());
        // The company's plan is what the client checks: only this test's own call turns it on.
        if (planHasIncidents)
        {
            // Direct writes to the store go under h.Store.Lock, as the other tests here do.
            lock (h.Store.Lock)
            {
                h.Store.IncidentsPlanCompanyIds.Add(companyId);
            }
        }
        // The user is fetched again after the plan change and before the page renders.
        await h.UserService.GetLoggedInUserAsync(true);
        await using var ctx = h.Components();

        var page = ctx.Render<CompanyIncidentsPage>(p => p.Add(x => x.CompanyId, companyId));

        // The page loads asynchronously, so the expected text is retried for up to 30 seconds.
        page.WaitForAssertion(() => Assert.Contains(shown, page.Markup), TimeSpan.FromSeconds(30));
        // This check runs only after the expected text has appeared, so the page has already
        // loaded when the other text is ruled out.
        Assert.DoesNotContain(notShown, page.Markup);
    }

    [Fact]
    public async Task ALinkedIncidentShowsItsStatus()
    {
        using var h = new ClientHarness();
        await using var ctx = h.Components();

        var card = ctx.Render<LinkedIncident>(p => p.Add(x => x.Incident, new LinkedIncidentModel { Title = "Van scraped", Status = IncidentStatus.Closed }));

        // A Closed status renders as "CLOSED" in the badge that carries the success colour class.
        Assert.Equal("CLOSED", card.Find(".op-badge-color-success").TextContent.Trim());
    }

    [Fact]
    public async Task AManagerCandidateShowsTheirAdminRoles()
    {
        using var h = new ClientHarness();
        await using var ctx = h.Components();

        var item = ctx.Render<IncidentManagerListItem>(p => p.Add(x => x.User, new IncidentManagerDto
            { FullName = "Ann Other", ActiveCompanyName = "Green Acres", IsCompanyAdmin = true, IsPropertyAdminForPropertyIncident = true }));

        // Both admin flags are set, so two chips render; the sequence comparison also fixes their
        // order, company admin before property admin.
        Assert.Equal(new[] { Resource.CompanyAdmin, Resource.PropertyAdmin }, item.FindAll(".mud-chip").Select(c => c.TextContent.Trim()));
    }
}
