using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Logon;
using Portable.Dtos.Properties;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class PropertyTests
{
    private const string Boundary =
        "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"properties\":{},\"geometry\":{\"type\":\"Polygon\"," +
        "\"coordinates\":[[[174.0,-41.0],[174.2,-41.0],[174.2,-41.2],[174.0,-41.2]]]}}]}";

    /// <summary>Logs the admin in and creates the company that becomes the active one.</summary>
    internal static async Task<long> LogInWithCompany(ClientHarness h, string companyName)
    {
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var company = await h.HttpService.Post<long?>(ApiRoutes.Companies.CreateCompany(), new CompanyCreateDto { Name = companyName });
        await h.UserService.GetLoggedInUserAsync(true);
        return company.Content.Value;
    }

    internal static async Task<long> AddProperty(PropertyService properties, string name, long? groupId = null)
    {
        var created = await properties.CreateProperty(new CreatePropertyDto { Name = name, Address = name + " Road", Boundary = Boundary, PropertyGroupId = groupId });
        return created.Content.PropertyId.Value;
    }

    private static PropertyService Properties(ClientHarness h) => new(h.HttpService, h.ErrorService, h.UserService);

    [Fact]
    public async Task AddedPropertiesAreListedForTheActiveCompany()
    {
        using var h = new ClientHarness();
        await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);

        var unnamed = await properties.CreateProperty(new CreatePropertyDto { Name = " ", Address = "1 Main Road", Boundary = Boundary });
        Assert.NotEmpty(unnamed.ErrorCodes);
        await AddProperty(properties, "Top Farm");
        await AddProperty(properties, "Bottom Farm");

        var managed = await properties.GetManagedProperties();
        Assert.Equal(new[] { "Bottom Farm", "Top Farm" }, managed.Select(p => p.Name));
        Assert.Equal("Top Farm Road", managed[1].Address);
    }

    [Fact]
    public async Task PropertyInfoTabSavesWhatTheUserEntered()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var settings = new PropertySettingsService(h.HttpService, h.ErrorService);
        var id = await AddProperty(properties, "Top Farm");

        var info = (await settings.GetPropertyInfo(companyId, id)).Content;
        var edit = await settings.EditPropertyInfo(companyId, id,
            new PropertyInfoUpdateDto("Upper Farm", "2 Hill Road", true, new List<FarmType>(), null, null, "Etc/GMT-12"));
        await properties.AddPropertyGeneralInfo(id, new PropertyGeneralInfoUpdateDto { ToAdd = { new() { Title = "Gate code", Value = "1234" } } });
        await properties.CreateOrUpdatePropertyEmergencyPlan(id, new EmergencyPlanDto { ContactPerson = "Ann", ContactNumber = "555" });

        Assert.Empty(edit.ErrorCodes);
        Assert.Equal(id, info.PropertyId);
        var saved = (await settings.GetPropertyInfo(companyId, id)).Content;
        Assert.Equal(("Upper Farm", "2 Hill Road", true), (saved.PropertyName, saved.Address, saved.IsAlertingDisabled));
        Assert.Equal("1234", saved.GeneralInfo.Single(g => g.Title == "Gate code").Value);
        Assert.Equal("Ann", (await properties.GetPropertyEmergencyPlan(id)).ContactPerson);
        var boundary = await properties.GetBoundary(id);
        Assert.Equal(-41.1, boundary.GeoFenceCentre.Latitude, 6);
        Assert.Equal(174.1, boundary.GeoFenceCentre.Longitude, 6);
    }

    [Fact]
    public async Task GroupListsItsPropertiesAndDeletingItUngroupsThem()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var groups = new PropertyGroupService(h.HttpService, h.ErrorService);
        var groupId = await groups.CreateGroup(companyId, new PropertyGroupUpsertDto { GroupName = "North" });
        await AddProperty(properties, "Grouped Farm", groupId);
        await AddProperty(properties, "Loose Farm");

        var group = await groups.GetGroupWithProperties(companyId, groupId);
        Assert.Equal("North", group.Group.GroupName);
        Assert.Equal("Grouped Farm", group.Properties.Single().Name);

        await groups.DeleteGroup(companyId, groupId);
        Assert.All(await properties.GetManagedProperties(), p => Assert.Null(p.GroupId));
    }

    [Fact]
    public async Task DeletedPropertyIsNotFoundAndLeavesTheList()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var settings = new PropertySettingsService(h.HttpService, h.ErrorService);
        var id = await AddProperty(properties, "Gone Farm");

        Assert.True(await settings.DeleteProperty(id));

        Assert.Contains(ErrorCode.PropertyNotFound, (await settings.GetPropertyInfo(companyId, id)).ErrorCodes);
        Assert.Empty(await properties.GetManagedProperties());
    }
}
