using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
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

        var untitled = await propertyRisks.CreatePublicRisk(propertyId, new RiskCreateDto { Title = "" });
        Assert.NotEmpty(untitled.ErrorCodes);
        var bull = (await propertyRisks.CreatePublicRisk(propertyId, new RiskCreateDto
            { Title = "Bull in paddock", Likelihood = RiskLikelihood.AlmostCertain, PotentialHarm = RiskPotentialHarm.Extreme })).Content;
        await propertyRisks.CreateInternalRisk(propertyId, companyId, new RiskCreateDto { Title = "Loose gravel", Likelihood = RiskLikelihood.Rare, PotentialHarm = RiskPotentialHarm.Insignificant });
        await propertyRisks.UpdateRisk(bull.Id, new RiskUpdateDto { Title = "Bull in top paddock", Likelihood = bull.Likelihood, PotentialHarm = bull.PotentialHarm });
        await risks.UpdateRiskStatus(bull.Id, new RiskUpdateStatusDto { State = RiskMitigationState.Mitigating });

        var severe = await risks.GetPaginatedRiskSummary(companyId, new RisksFilterDto { SeverityRatings = new() { RiskSeverity.Critical } });
        Assert.Equal(("Bull in top paddock", RiskMitigationState.Mitigating), (severe.Items.Single().Title, severe.Items.Single().Status));
        var mitigating = await propertyRisks.GetRisks(propertyId, status: new[] { RiskMitigationState.Mitigating });
        Assert.Equal(bull.Id, mitigating.Risks.Single().Id);
        Assert.Equal(2, (await propertyRisks.GetRisks(propertyId)).RiskCount);
    }
}
