using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Incidents;
using Brirobex.WebBlazor.Client.Services;
using Portable.Dtos.Incidents;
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

        var fall = await incidents.CreateIncident(new CreateIncidentDto { PropertyId = propertyId, Title = "Fall from ladder", Description = "Shed roof" });
        await incidents.CreateIncident(new CreateIncidentDto { ForCompanyId = companyId, Title = "Van scraped" });
        await incidents.UpdateIncident(fall.Id, new UpdateIncidentDto { PropertyId = propertyId, Title = "Fall from step ladder", Status = IncidentStatus.Closed });
        await incidents.Archive(fall.Id);

        Assert.Equal("Van scraped", (await incidents.GetCompanyIncidentList(companyId)).Single().Title);
        var archived = (await incidents.GetPropertyIncidentsArchive(propertyId)).Single();
        Assert.Equal(("Fall from step ladder", "Top Farm", IncidentStatus.Closed), (archived.Title, archived.PropertyName, archived.Status));
        Assert.Empty(await incidents.GetPropertyIncidentList(propertyId));
    }
}
