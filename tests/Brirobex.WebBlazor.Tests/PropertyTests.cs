/*
 * Tests the client services behind the property pages against the in-process server. They cover
 * creating and listing properties, the info tab, groups, deletion, claiming, teams, rules and
 * check-in questions. LogInWithCompany and AddProperty set up a logged-in admin with an active
 * company and properties that share one boundary, and MapTests reuses both. Paid-only features are
 * unlocked by adding ids to the store's PaidPropertyIds under its lock. Company features are
 * switched on through the system maintenance service, which is internal to the client and so is
 * built by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Models.Properties.Questions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Logon;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.Properties;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.Teams;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class PropertyTests
{
    /// <summary>
    /// A GeoJSON FeatureCollection holding one closed square from longitude 174.0 to 174.2 and
    /// latitude -41.0 to -41.2. Its centre (-41.1, 174.1) is the value the boundary and map tests
    /// expect back.
    /// </summary>
    private const string Boundary =
        "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"properties\":{},\"geometry\":{\"type\":\"Polygon\"," +
        "\"coordinates\":[[[174.0,-41.0],[174.2,-41.0],[174.2,-41.2],[174.0,-41.2],[174.0,-41.0]]]}}]}";

    /// <summary>Logs the admin in and creates the company that becomes the active one.</summary>
    internal static async Task<long> LogInWithCompany(ClientHarness h, string companyName)
    {
        // Logging in must come first because the company is created as the logged-in admin.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var company = await h.HttpService.Post<long?>(ApiRoutes.Companies.CreateCompany(), new CompanyCreateDto { Name = companyName });
        // Reloads the logged-in user once the company exists, since the property services are
        // given the user service and work on its active company.
        await h.UserService.GetLoggedInUserAsync(true);
        return company.Content.Value;
    }

    internal static async Task<long> AddProperty(PropertyService properties, string name, long? groupId = null)
    {
        // Every property gets the address name + " Road", so "Top Farm" becomes "Top Farm Road".
        // The listing and address tests rely on this.
        var created = await properties.CreateProperty(new CreatePropertyDto { Name = name, Address = name + " Road", Boundary = Boundary, PropertyGroupId = groupId });
        // A failed creation has null Content, so this helper throws instead of returning an id.
        return created.Content.PropertyId.Value;
    }

    private static PropertyService Properties(ClientHarness h) => new(h.HttpService, h.ErrorService, h.UserService);

    [Fact]
    public async Task AddedPropertiesAreListedForTheActiveCompany()
    {
        using var h = new ClientHarness();
        await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);

        // A name made only of whitespace is rejected with error codes and creates nothing, so the
        // list below holds two properties.
        var unnamed = await properties.CreateProperty(new CreatePropertyDto { Name = " ", Address = "1 Main Road", Boundary = Boundary });
        Assert.NotEmpty(unnamed.ErrorCodes);
        await AddProperty(properties, "Top Farm");
        await AddProperty(properties, "Bottom Farm");

        var managed = await properties.GetManagedProperties();
        // The expected order puts Bottom Farm first although it was added second, so managed[1] is
        // Top Farm.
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

        // The info is read before the edit to check the id it reports. The saved values are read
        // again afterwards.
        var info = (await settings.GetPropertyInfo(companyId, id)).Content;
        var edit = await settings.EditPropertyInfo(companyId, id,
            new PropertyInfoUpdateDto("Upper Farm", "2 Hill Road", true, new List<FarmType>(), null, null, "Etc/GMT-12"));
        await properties.AddPropertyGeneralInfo(id, new PropertyGeneralInfoUpdateDto { ToAdd = { new() { Title = "Gate code", Value = "1234" } } });
        // While the property is unpaid, saving the emergency plan returns false.
        Assert.False(await properties.CreateOrUpdatePropertyEmergencyPlan(id, new EmergencyPlanDto { ContactPerson = "Ann", ContactNumber = "555" }));
        // The emergency plan is a paid feature; billing stays unpaid, so only the test pays for the property.
        lock (h.Store.Lock)
        {
            // The store is shared with the server's request handling, so it is changed only inside
            // its lock.
            h.Store.PaidPropertyIds.Add(id);
        }
        // This result is not asserted; GetPropertyEmergencyPlan below shows that the save took
        // effect.
        await properties.CreateOrUpdatePropertyEmergencyPlan(id, new EmergencyPlanDto { ContactPerson = "Ann", ContactNumber = "555" });

        Assert.Empty(edit.ErrorCodes);
        Assert.Equal(id, info.PropertyId);
        var saved = (await settings.GetPropertyInfo(companyId, id)).Content;
        Assert.Equal(("Upper Farm", "2 Hill Road", true), (saved.PropertyName, saved.Address, saved.IsAlertingDisabled));
        Assert.Equal("1234", saved.GeneralInfo.Single(g => g.Title == "Gate code").Value);
        Assert.Equal("Ann", (await properties.GetPropertyEmergencyPlan(id)).ContactPerson);
        var boundary = await properties.GetBoundary(id);
        // The geofence centre is the square's midpoint, ((-41.0 + -41.2) / 2, (174.0 + 174.2) / 2)
        // = (-41.1, 174.1), compared to six decimal places.
        Assert.Equal(-41.1, boundary.GeoFenceCentre.Latitude, 6);
        Assert.Equal(174.1, boundary.GeoFenceCentre.Longitude, 6);
    }

    [Fact]
    public async Task InfoTabAnswersAndSavesTheIndustryIdOfTheMonitoringCompany()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var settings = new PropertySettingsService(h.HttpService, h.ErrorService);
        var id = await AddProperty(Properties(h), "Top Farm");
        // The system admin makes a biosecurity company, names its industry id and has it monitor the property.
        var osi = (await h.HttpService.Post<long?>(ApiRoutes.Companies.CreateCompany(), new CompanyCreateDto { Name = "Kiwi Biosecurity" })).Content.Value;
        // The service type is internal to the client assembly, so it is found by name and built
        // with the same three arguments Program's container would supply.
        var system = (ISystemMaintenanceService)System.Activator.CreateInstance(
            typeof(UserService).Assembly.GetType("Brirobex.WebBlazor.Client.Services.SystemMaintenanceService"), h.HttpService, h.ErrorService, h.Settings);
        // The second company is switched to OSI before its details are set and before it is made
        // to monitor the property.
        await system.UpdateCompanySeatsAndFeatures(osi, new SystemCompanyFeaturesUpdateDto { IsOsiEnabled = true });
        await h.HttpService.Post<bool>($"OsiSystemMaintenance/SetOsiDetails/{osi}",
            new OsiDetailsDto { InviteEmailSlug = "osi-invite-kiwi", IndustryIdShownToPropertyAdmins = true, AppOsiDetailsDto = new AppOsiDetailsDto { IndustryId = "KPIN" } });
        await h.HttpService.Post<bool>($"OsiSystemMaintenance/MonitorProperty/{osi}/{id}", null);

        // Before any edit, the monitoring entry carries the industry id's name "KPIN" and the flag
        // that shows it, but no value for this property.
        var monitoring = Assert.Single((await settings.GetPropertyInfo(companyId, id)).Content.MonitoringCompanyDetails);
        Assert.Equal((osi, "Kiwi Biosecurity", "KPIN", true, null), (monitoring.CompanyId, monitoring.Name, monitoring.IndustryIdName, monitoring.IndustryIdShownToPropertyAdmins, monitoring.IndustryIdValue));
        // The DTO read back is edited in place and sent in MonitoringCompanyDetails, so its
        // company id ties the new value to the right monitoring company.
        monitoring.IndustryIdValue = "K-4410";
        await settings.EditPropertyInfo(companyId, id, new PropertyInfoUpdateDto("Top Farm", "Top Farm Road", false, new List<FarmType>(), null, null, null)
        {
            MonitoringCompanyDetails = new List<MonitoringCompanyDetailsDto> { monitoring }
        });

        Assert.Equal("K-4410", (await settings.GetPropertyInfo(companyId, id)).Content.MonitoringCompanyDetails.Single().IndustryIdValue);
    }

    [Fact]
    public async Task GroupListsItsPropertiesAndDeletingItUngroupsThem()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var groups = new PropertyGroupService(h.HttpService, h.ErrorService);
        // CreateGroup returns the new group's id, which is passed to AddProperty to place one
        // property in the group.
        var groupId = await groups.CreateGroup(companyId, new PropertyGroupUpsertDto { GroupName = "North" });
        await AddProperty(properties, "Grouped Farm", groupId);
        await AddProperty(properties, "Loose Farm");

        var group = await groups.GetGroupWithProperties(companyId, groupId);
        Assert.Equal("North", group.Group.GroupName);
        Assert.Equal("Grouped Farm", group.Properties.Single().Name);

        // Deleting the group keeps its properties: they stay listed with GroupId cleared.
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

        // DeleteProperty reports success. After it, the info lookup fails with PropertyNotFound
        // and the managed list is empty.
        Assert.True(await settings.DeleteProperty(id));

        Assert.Contains(ErrorCode.PropertyNotFound, (await settings.GetPropertyInfo(companyId, id)).ErrorCodes);
        Assert.Empty(await properties.GetManagedProperties());
    }

    [Fact]
    public async Task ClaimedPropertiesJoinTheActiveCompany()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var claimable = new ClaimablePropertyService(h.HttpService, h.ErrorService);
        // No client page makes a property claimable (a user without a company adds it elsewhere), so the store does.
        long[] ids;
        lock (h.Store.Lock)
        {
            var admin = h.Store.FindUser(ClientHarness.AdminEmail);
            // Each property is added by the store directly and marked as claimable by the admin,
            // so it shows in the admin's unclaimed list.
            ids = new[] { "Hill Block", "Creek Block" }.Select(n => h.Store.AddProperty(0, n, n + " Road, Town", null, null, null, null))
                .Select(p => { p.ClaimableByUserId = admin.Id; return p.Id; }).ToArray();
        }

        // The names are sorted before comparing, so the order the server returns does not matter.
        Assert.Equal(new[] { "Creek Block", "Hill Block" }, (await claimable.GetUnclaimedPropertiesForUser()).Select(p => p.Name).OrderBy(n => n));
        // ids[0] is Hill Block. Claiming it removes it from the unclaimed list and makes the
        // active company its owner.
        Assert.True(await claimable.ClaimPropertiesForUser(new List<long> { ids[0] }));

        Assert.Equal("Creek Block", (await claimable.GetUnclaimedPropertiesForUser()).Single().Name);
        var managed = await Properties(h).GetManagedProperties();
        Assert.Equal(companyId, managed.Single(p => p.Name == "Hill Block").OwningCompanyId);
    }

    [Fact]
    public async Task TeamsAddedToAPropertyAreListedOnceWithTheirMembers()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var teams = new PropertyTeamService(h.HttpService, h.ErrorService);
        var propertyId = await AddProperty(Properties(h), "Top Farm");
        // The teams are made through the raw routes, since this test needs only their ids.
        var north = (await h.HttpService.Post<long>($"companies/{companyId}/teams", new TeamCreateDto { Name = "North Crew" })).Content;
        var south = (await h.HttpService.Post<long>($"companies/{companyId}/teams", new TeamCreateDto { Name = "South Crew" })).Content;
        var members = await h.HttpService.Get<List<CompanyMemberDto>>(ApiRoutes.CompanyMembers.GetCompanyMembers(companyId));
        // The company's single member is the admin, who is added to North Crew only, so South Crew
        // has no members.
        await h.HttpService.Post<List<TeamMemberDto>>($"teams/{north}/memberships", new List<long> { members.Content.Single().MembershipId });

        Assert.Equal(new[] { "North Crew", "South Crew" }, (await teams.GetTeamsForAdd(propertyId)).Teams.Select(t => t.Name));
        await teams.AddTeamToProperty(propertyId, north);
        await teams.AddTeamToProperty(propertyId, south);
        // Adding North Crew a second time fails with PropertyTeamAlreadyExists, and the list below
        // still holds each team once.
        var again = await teams.AddTeamToProperty(propertyId, north);
        // The first team listed is North Crew, whose only member is the admin. That membership is
        // then made property admin.
        var member = (await teams.GetPropertyTeams(propertyId)).First().PropertyTeamMembers.Single();
        Assert.True(await teams.UpdatePropertyAdmin(propertyId, new UpdatePropertyTeamMemberDto { TeamMembershipId = member.TeamMembershipId, IsPropertyAdmin = true }));

        Assert.Contains(ErrorCode.PropertyTeamAlreadyExists, again.ErrorCodes);
        var listed = await teams.GetPropertyTeams(propertyId);
        Assert.Equal(new[] { "North Crew", "South Crew" }, listed.Select(t => t.TeamName));
        Assert.True(listed[0].PropertyTeamMembers.Single().IsPropertyAdmin);
        // Removing South Crew leaves North Crew as the only team.
        Assert.True(await teams.RemoveTeamFromProperty(propertyId, south));
        Assert.Equal("North Crew", (await teams.GetPropertyTeams(propertyId)).Single().TeamName);
    }

    [Fact]
    public async Task RulesAreSavedOnlyOnAPaidProperty()
    {
        using var h = new ClientHarness();
        await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var rules = new PropertyRuleService(h.HttpService, h.ErrorService);
        var propertyId = await AddProperty(properties, "Top Farm");
        // Each rule is written in markdown style as [text](link). The empty link and the text with
        // two links show how the server splits them.
        var dto = new PropertyRulesDto { WarningHeader = "Stop", Rules = new List<string> { "[Close gates]()", "[Sign in](https://example.com)", "See [map](a) and [gate](b)" } };

        // A new, unpaid property has the rules feature off, and saving rules for it returns false.
        Assert.False((await properties.GetPropertySummaryById(propertyId)).Features.IsPropertyRulesFeatureEnabled);
        Assert.False(await rules.SavePropertyRulesForProperty(propertyId, dto));
        // Billing stays unpaid; only the test pays for the property.
        lock (h.Store.Lock)
        {
            h.Store.PaidPropertyIds.Add(propertyId);
        }
        Assert.True(await rules.SavePropertyRulesForProperty(propertyId, dto));

        var saved = await rules.GetPropertyRulesForProperty(propertyId);
        // "[Close gates]()" yields an empty link. With two links only the last pair is split off,
        // so "See [map](a) and [gate](b)" becomes the text "See [map](a) and gate" with the link
        // "b".
        Assert.Equal(new[] { ("Close gates", ""), ("Sign in", "https://example.com"), ("See [map](a) and gate", "b") }, saved.Rules.Select(r => (r.Text, r.Hyperlink)));
    }

    [Fact]
    public async Task CheckInQuestionsFollowTheSystemAdminsSwitch()
    {
        using var h = new ClientHarness();
        var companyId = await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var questions = new QuestionService(h.HttpService, h.ErrorService);
        var propertyId = await AddProperty(properties, "Top Farm");
        var edits = new List<CheckInQuestionModel>
        {
            new() { Name = "Sick", Text = "Are you unwell?", SelectedQuestionType = new QuestionTypeAndOptions { QuestionType = QuestionType.YES_NO } },
            new() { Name = "Abroad", Text = "Were you overseas this week?", SelectedQuestionType = new QuestionTypeAndOptions { QuestionType = QuestionType.YES_NO } },
        };

        // Check-in questions start off for the company, so saving them returns false.
        Assert.False((await properties.GetPropertySummaryById(propertyId)).Features.IsCheckInQuestionsFeatureEnabled);
        Assert.False(await questions.SaveCheckInQuestionsForProperty(propertyId, edits));
        // The client's system maintenance service is internal to it; it is made as Program makes it.
        var system = (ISystemMaintenanceService)System.Activator.CreateInstance(
            typeof(UserService).Assembly.GetType("Brirobex.WebBlazor.Client.Services.SystemMaintenanceService"), h.HttpService, h.ErrorService, h.Settings);
        // Turning the feature on for the company enables it for the property, after which the same
        // save succeeds.
        await system.UpdateCompanySeatsAndFeatures(companyId, new SystemCompanyFeaturesUpdateDto { IsCheckInQuestionsEnabled = true });

        Assert.True((await properties.GetPropertySummaryById(propertyId)).Features.IsCheckInQuestionsFeatureEnabled);
        Assert.True(await questions.SaveCheckInQuestionsForProperty(propertyId, edits));
        // The questions come back in the order they were given.
        Assert.Equal(new[] { "Are you unwell?", "Were you overseas this week?" }, (await questions.GetCheckInQuestionsForProperty(propertyId)).Select(q => q.Text));
    }

    [Fact]
    public async Task RulesAreCopiedOnlyToOtherPaidProperties()
    {
        using var h = new ClientHarness();
        await LogInWithCompany(h, "Green Acres");
        var properties = Properties(h);
        var rules = new PropertyRuleService(h.HttpService, h.ErrorService);
        var top = await AddProperty(properties, "Top Farm");
        var river = await AddProperty(properties, "River Farm");
        var hill = await AddProperty(properties, "Hill Farm");
        lock (h.Store.Lock)
        {
            // Top Farm and River Farm are paid; Hill Farm is not.
            h.Store.PaidPropertyIds.UnionWith(new[] { top, river });
        }
        // The rules must exist on Top Farm before they can be copied from it.
        await rules.SavePropertyRulesForProperty(top, new PropertyRulesDto { Rules = new List<string> { "[Close gates]()" } });

        // The copy list leaves out the source property and the unpaid Hill Farm, so only River
        // Farm is offered.
        Assert.Equal("River Farm", (await rules.GetPropertiesForCopy(top)).Single().Name);
        // A target list that includes an unpaid property fails as a whole, so nothing reaches
        // River Farm either.
        Assert.False(await rules.DuplicateRulesToOtherProperties(top, new[] { river, hill }));
        Assert.Empty((await rules.GetPropertyRulesForProperty(river)).Rules);
        // With only paid targets the copy succeeds, and River Farm gets the rule text.
        Assert.True(await rules.DuplicateRulesToOtherProperties(top, new[] { river }));
        Assert.Equal("Close gates", (await rules.GetPropertyRulesForProperty(river)).Rules.Single().Text);
    }
}
