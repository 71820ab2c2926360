/*
 * Tests the visited properties service. It covers the list of properties a company's members have
 * visited, along with private properties the company adds itself. BenVisitsTheFarm builds the
 * shared state: the admin's company with two properties and a kiosk on the farm, then Ben
 * registered through the raw account route, given his own company, and checked in at the farm.
 * Each test then works on Ben's company id, checking listing, removal and contact edits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class VisitedPropertiesTests
{
    /// <summary>
    /// The admin's company owns a farm and a block with kiosks; Ben registers, makes his own company (the active one)
    /// and checks in at the farm.
    /// </summary>
    private static async Task<(long Company, long Farm, long Block, string FarmKiosk)> BenVisitsTheFarm(ClientHarness h)
    {
        await PropertyTests.LogInWithCompany(h, "Green Acres");
        var properties = new PropertyService(h.HttpService, h.ErrorService, h.UserService);
        var farm = await PropertyTests.AddProperty(properties, "Green Acres Farm");
        var block = await PropertyTests.AddProperty(properties, "Hill Block");
        var farmKiosk = await VisitorsTests.KioskOf(h, farm);
        // Registers through HttpService.Post on the account route directly; the response is not
        // used.
        await h.HttpService.Post<RegisterResponseDto>(ApiRoutes.Accounts.Register,
            new RegisterDto { Email = "ben@example.com", Password = "Passw0rd!", FirstName = "Ben", LastName = "Carter" });
        var company = await new CompanyService(h.HttpService, h.ErrorService, h.UserService).CreateCompany(new CompanyCreateDto { Name = "Carter Haulage" });
        await VisitorsTests.CheckIn(h, farm, farmKiosk, "Ben", "ben@example.com", isKnown: true);
        // CreateCompany returns a nullable id, so Value is read on the assumption that creation
        // succeeded.
        return (company.Value, farm, block, farmKiosk);
    }

    private static VisitedPropertiesService Visited(ClientHarness h) => new(h.HttpService, h.ErrorService);

    [Fact]
    public async Task APropertyAMemberVisitedAndOnesTheCompanyAddedAreListed()
    {
        using var h = new ClientHarness();
        var (company, farm, block, _) = await BenVisitsTheFarm(h);
        var visited = Visited(h);

        var added = await visited.CreatePrivateProperty(company, new CreatePrivatePropertyDto
        {
            Name = "Back Paddock", Address = "9 Gully Road", Contact = new ContactDto { FirstName = "Jo", Email = "jo@example.com" }
        });
        // "hill block" matches the admin's "Hill Block" apart from case, so no new property is
        // made; the result flags it as existing and returns the block's id.
        var again = await visited.CreatePrivateProperty(company, new CreatePrivatePropertyDto { Name = "hill block", Address = "Hill Block Road" });
        var list = (await visited.GetVisitedProperties(company)).VisitedProperties;

        Assert.False(added.Content.PropertyAlreadyExists);
        Assert.Equal((true, block), (again.Content.PropertyAlreadyExists, again.Content.PropertyId.Value));
        // Hill Block is listed even though Ben never visited it, because matching it on creation
        // put it on the list; the rows come in name order.
        Assert.Equal(new[] { "Back Paddock", "Green Acres Farm", "Hill Block" }, list.Select(p => p.PropertyName));
        var farmRow = list.Single(p => p.PropertyId == farm);
        // The farm row is public; its property contact is the admin ("System"), while the company
        // contact is Ben, the member who visited.
        Assert.Equal((true, "System", "Ben"), (farmRow.IsPublicProperty, farmRow.PropertyContact.FirstName, farmRow.CompanyContact.FirstName));
        var paddock = list.Single(p => p.PropertyName == "Back Paddock");
        Assert.Equal((false, "Jo"), (paddock.IsPublicProperty, paddock.PropertyContact.FirstName));
    }

    [Fact]
    public async Task ARemovedPropertyComesBackWithTheNextVisit()
    {
        using var h = new ClientHarness();
        var (company, farm, _, farmKiosk) = await BenVisitsTheFarm(h);
        var visited = Visited(h);

        // Deleting takes the farm off the list, and the next check-in at its kiosk puts it back.
        Assert.True(await visited.DeleteVisitedProperties(company, new List<long> { farm }));
        Assert.Empty((await visited.GetVisitedProperties(company)).VisitedProperties);
        await VisitorsTests.CheckIn(h, farm, farmKiosk, "Ben", "ben@example.com", isKnown: true);
        Assert.Equal(farm, (await visited.GetVisitedProperties(company)).VisitedProperties.Single().PropertyId);
    }

    [Fact]
    public async Task TheContactIsSetOnlyForPropertiesOnTheList()
    {
        using var h = new ClientHarness();
        var (company, farm, block, _) = await BenVisitsTheFarm(h);
        var visited = Visited(h);
        var contact = new VisitedPropertyContactModel { FirstName = "Yard", LastName = "Manager", Email = "yard@example.com" };

        // Including the block, which is not on Ben's list, makes the call return false; with the
        // farm alone it succeeds.
        Assert.False(await visited.EditPropertiesContact(company, new List<long> { farm, block }, contact));
        Assert.True(await visited.EditPropertiesContact(company, new List<long> { farm }, contact));
        // Only the farm is on the list, so Single() holds, and the edited contact shows up as
        // CompanyContact rather than PropertyContact.
        Assert.Equal("Yard", (await visited.GetVisitedProperties(company)).VisitedProperties.Single().CompanyContact.FirstName);
    }
}
