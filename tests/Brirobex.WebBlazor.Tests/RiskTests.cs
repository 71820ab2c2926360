/*
 * Tests risks and risk reports through RisksService, PropertyRiskService and
 * PropertyRiskReportService, plus the risks page rendered with bUnit. Each test logs in with a
 * company and adds a property through the PropertyTests helpers. Risk reports from visitors have
 * no creating page in this client, so Report writes them straight into h.Store under its Lock,
 * taking the id from the store. The counts, filters, dismiss and restore calls are then checked
 * against those reports and the risks created through the services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using Brirobex.WebBlazor.Client.Pages.Risks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Risks;
using Bunit;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class RiskTests
{
    [Fact]
    public async Task RisksAreRecordedFilteredAndEdited()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var propertyId = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        var propertyRisks = new PropertyRiskService(h.HttpService, h.ErrorService);
        var risks = new RisksService(h.HttpService, h.ErrorService);

        // An empty title comes back as error codes on the response, not as an exception.
        var untitled = await propertyRisks.CreatePublicRisk(propertyId, new RiskCreateDto { Title = "" });
        Assert.NotEmpty(untitled.ErrorCodes);
        // AlmostCertain with Extreme harm: the Critical severity filter below finds this risk, and
        // the Rare and Insignificant one is not in that result.
        var bull = (await propertyRisks.CreatePublicRisk(propertyId, new RiskCreateDto
            { Title = "Bull in paddock", Likelihood = RiskLikelihood.AlmostCertain, PotentialHarm = RiskPotentialHarm.Extreme })).Content;
        await propertyRisks.CreateInternalRisk(propertyId, companyId, new RiskCreateDto { Title = "Loose gravel", Likelihood = RiskLikelihood.Rare, PotentialHarm = RiskPotentialHarm.Insignificant });
        // The update passes back the created likelihood and harm, so only the title changes.
        await propertyRisks.UpdateRisk(bull.Id, new RiskUpdateDto { Title = "Bull in top paddock", Likelihood = bull.Likelihood, PotentialHarm = bull.PotentialHarm });
        // The status is changed through RisksService, not through the property risk service used
        // to create the risk.
        await risks.UpdateRiskStatus(bull.Id, new RiskUpdateStatusDto { State = RiskMitigationState.Mitigating });

        var severe = await risks.GetPaginatedRiskSummary(companyId, new RisksFilterDto { SeverityRatings = new() { RiskSeverity.Critical } });
        Assert.Equal(("Bull in top paddock", RiskMitigationState.Mitigating), (severe.Items.Single().Title, severe.Items.Single().Status));
        var mitigating = await propertyRisks.GetRisks(propertyId, status: new[] { RiskMitigationState.Mitigating });
        Assert.Equal(bull.Id, mitigating.Risks.Single().Id);
        // Both the public and the internal risk are counted; the failed untitled create adds none.
        Assert.Equal(2, (await propertyRisks.GetRisks(propertyId)).RiskCount);
    }

    [Fact]
    public async Task AnEmptyRiskListLeadsItsAdminToANewRisk()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        await using var ctx = h.Components();

        var page = ctx.Render<RisksPage>(p => p.Add(x => x.CompanyId, companyId));

        // Find throws until the link to the AddRisk URL is present, so the assertion retries for
        // up to 30 seconds.
        page.WaitForAssertion(() => Assert.Contains("Add risk", page.Find($"a[href='{PageUrls.Companies.AddRisk(companyId)}']").TextContent), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public async Task StatusCardsCountEachStatusOnceAndFilterByIt()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var propertyId = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        var propertyRisks = new PropertyRiskService(h.HttpService, h.ErrorService);
        var risks = new RisksService(h.HttpService, h.ErrorService);
        // Two Unmitigated risks and one Mitigating risk; one report follows, so each count below
        // is distinct.
        foreach (var (title, state) in new[] { ("Creek", RiskMitigationState.Unmitigated), ("Gate", RiskMitigationState.Unmitigated), ("Diesel", RiskMitigationState.Mitigating) })
        {
            await propertyRisks.CreatePublicRisk(propertyId, new RiskCreateDto { Title = title, MitigationState = state });
        }
        Report(h, propertyId, "Loose dog");

        // The risks page reads the counts by these names, and the card row shows one card per status value.
        var counts = (await risks.GetPaginatedRiskSummary(companyId, new RisksFilterDto())).RiskCountPerStatusDto;
        // Traced: the one pending report gives RiskRecordsCount 1, Creek and Gate give New 2,
        // Diesel gives InProgress 1, and nothing gives Completed, so 0.
        Assert.Equal((1, 2, 1, 0), (counts.RiskRecordsCount, counts.RiskCountPerMitigationState[RiskMitigationState.New],
            counts.RiskCountPerMitigationState[RiskMitigationState.InProgress], counts.RiskCountPerMitigationState[RiskMitigationState.Completed]));
        // Distinct guards against enum names that share a value, so 5 means five separate statuses
        // and five cards.
        Assert.Equal(5, Enum.GetValues<RiskDisplayStatusEnum>().Distinct().Count());

        var pending = new RisksFilterModel { Statuses = new List<RiskDisplayStatusEnum> { RiskDisplayStatusEnum.Pending } };
        // The Pending display status selects the report, not any of the three risks.
        Assert.Equal("Loose dog", (await risks.GetPaginatedRiskSummary(companyId, pending.ToDto(RisksSortColumn.Title, false, 0, null))).Items.Single().Title);
        var unmitigated = new RisksFilterModel { Statuses = new List<RiskDisplayStatusEnum> { RiskDisplayStatusEnum.New } };
        // The New display status returns the two Unmitigated risks, ordered by Title as Creek and
        // then Gate.
        Assert.Equal(new[] { "Creek", "Gate" }, (await risks.GetPaginatedRiskSummary(companyId, unmitigated.ToDto(RisksSortColumn.Title, false, 0, null))).Items.Select(i => i.Title));
    }

    [Fact]
    public async Task DismissedRiskReportsAreListedAndCanBeRestoredOnce()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var propertyId = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Top Farm");
        var reports = new PropertyRiskReportService(h.HttpService, h.ErrorService);
        var risks = new RisksService(h.HttpService, h.ErrorService);
        var dog = Report(h, propertyId, "Loose dog");
        var wire = Report(h, propertyId, "Broken wire");

        Assert.True(await reports.DismissRiskReport(propertyId, dog, "Dog is tied up now"));
        // A report that is already dismissed cannot be dismissed again; the call returns false.
        Assert.False(await reports.DismissRiskReport(propertyId, dog, "Again"));
        // Accepting a report returns the risk made from it, with the title kept and the state
        // Unmitigated.
        var accepted = await reports.AcceptRiskReport(propertyId, wire);

        // Take = 20 is set; the accepted wire is not in this list, so only the dismissed dog
        // remains.
        var dismissed = (await risks.GetPaginatedDismissedRiskSummary(companyId, new DismissedRisksFilterDto { Take = 20 })).Items.Single();
        Assert.Equal(("Loose dog", "Dog is tied up now"), (dismissed.Title, dismissed.DismissReason));
        Assert.Equal(("Broken wire", RiskMitigationState.Unmitigated), (accepted.Title, accepted.MitigationState));
        Assert.True(await reports.RestoreRiskReport(propertyId, dog));
        // Restoring works once; a second restore of the same report returns false.
        Assert.False(await reports.RestoreRiskReport(propertyId, dog));
        // After the restore, no report is left in the Dismissed state.
        Assert.Empty((await new PropertyRiskService(h.HttpService, h.ErrorService).GetRiskReports(propertyId, 0, null, RiskReportStatus.Dismissed)).RiskReports);
    }

    /// <summary>A risk a visitor reported from the app: no page of this client creates one.</summary>
    private static long Report(ClientHarness h, long propertyId, string title)
    {
        // The id is taken and the record is added under one lock on the shared store.
        lock (h.Store.Lock)
        {
            var id = h.Store.NextId();
            // The record and its inner DTO share the id, and AwaitingResponse is the state the
            // counts above report as pending.
            h.Store.RiskReports.Add(new ApiServer.RiskReportRecord
            {
                Id = id, PropertyId = propertyId, ReportedUtc = DateTime.UtcNow,
                Report = new RiskReportDto { Id = id, Title = title, Status = RiskReportStatus.AwaitingResponse, LastModifiedUtc = DateTime.UtcNow }
            });
            return id;
        }
    }
}
