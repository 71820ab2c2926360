/*
 * Tests the team services against the harness. They cover rejection of duplicate names, adding and
 * removing members, assigning teams to properties, and the team locator dashboard, history and CSV
 * export. Setup comes from helpers in TasksTests, PropertyTests and VisitorsTests. The logged-in
 * admin is the company's only member, so each available-members list holds one entry and Single()
 * is used on it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Teams;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Teams;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class TeamsTests
{
    [Fact]
    public async Task CreateTeamsAddAMemberAndRejectADuplicateName()
    {
        using var h = new ClientHarness();
        var companyId = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        var teams = new TeamService(h.HttpService, h.ErrorService);

        var milking = (await teams.CreateTeam(companyId, new TeamCreateDto { Name = "Milking" })).Content;
        await teams.CreateTeam(companyId, new TeamCreateDto { Name = "Tractor crew" });
        // " milking " differs from "Milking" only in case and surrounding spaces, yet it is
        // rejected, so the list below still holds just two teams.
        var duplicate = await teams.CreateTeam(companyId, new TeamCreateDto { Name = " milking " });

        Assert.Contains(ErrorCode.TeamNameAlreadyExists, duplicate.ErrorCodes);
        Assert.Equal(new[] { "Milking", "Tractor crew" }, (await teams.GetManageableTeams(companyId)).Teams.Select(t => t.Name));

        var available = await teams.GetAvailableCompanyMembersForTeam(milking);
        // Setting Selected marks the admin for adding; AddTeamMembers is handed the whole list,
        // not just the chosen entries.
        available.Single().Selected = true;
        var members = await teams.AddTeamMembers(milking, available);
        Assert.Equal("System Administrator", members.Single().FullName);
        // Once the admin is a member, he is no longer offered for the same team.
        Assert.Empty(await teams.GetAvailableCompanyMembersForTeam(milking));

        // Removal takes the membership id returned by the add, not the user id.
        Assert.True(await teams.DeleteTeamMember(milking, members.Single().TeamMembershipId));
        Assert.Empty((await teams.GetTeam(milking)).Members);
    }

    [Fact]
    public async Task ATeamIsOfferedItsCompanysPropertiesItDoesNotCoverYet()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Hill Farms");
        var properties = new PropertyService(h.HttpService, h.ErrorService, h.UserService);
        var north = await PropertyTests.AddProperty(properties, "North Block");
        await PropertyTests.AddProperty(properties, "River Flats");
        var teams = new TeamService(h.HttpService, h.ErrorService);
        var crew = (await teams.CreateTeam(companyId, new TeamCreateDto { Name = "Crew" })).Content;

        Assert.True(await teams.AssignToProperties(crew, new() { north }));

        Assert.Equal("North Block", (await teams.GetTeam(crew)).AssignedProperties.Single().Name);
        // Properties already assigned to the team are left out of the available list, so only
        // River Flats remains.
        Assert.Equal("River Flats", (await teams.GetAvailablePropertiesForTeam(crew)).Single().Name);
    }

    [Fact]
    public async Task TheLocatorShowsWhereAMemberIsCheckedInAndTheHistoryKeepsTheVisitsOfTheRangeItsExportThoseOfTheSelection()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Hill Farms");
        var north = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "North Block");
        var teams = new TeamService(h.HttpService, h.ErrorService);
        var crew = (await teams.CreateTeam(companyId, new TeamCreateDto { Name = "Crew" })).Content;
        var available = await teams.GetAvailableCompanyMembersForTeam(crew);
        available.Single().Selected = true;
        await teams.AddTeamMembers(crew, available);
        // Checks in the admin, who is now the crew's only member, at North Block, so the dashboard
        // should show him on site there.
        await VisitorsTests.CheckIn(h, north, await VisitorsTests.KioskOf(h, north), "System", ClientHarness.AdminEmail, isKnown: true);
        var locator = new TeamLocatorService(h.HttpService, h.ErrorService);
        // Each window is one whole UTC day starting the given number of days from today's
        // midnight. From(-1) spans yesterday's midnight to today's midnight, yet today's check-in
        // is expected in it, so the end day counts in full; From(-3) ends two days ago and finds
        // nothing.
        TeamLocatorHistoryFilterDto From(int days) => new() { CustomStartTime = DateTime.UtcNow.Date.AddDays(days), CustomEndTime = DateTime.UtcNow.Date.AddDays(days + 1) };

        var member = Assert.Single(await locator.GetDashboard(companyId));
        Assert.True(member.IsOnSite);
        Assert.Equal("North Block", member.CurrentVisit.PropertyLocatedAt);
        // The history entry carries the member's team ids, and the crew is his only team.
        Assert.Equal(crew, Assert.Single((await locator.GetTeamLocatorHistory(companyId, From(-1))).Histories).TeamIds.Single());
        Assert.Empty((await locator.GetTeamLocatorHistory(companyId, From(-3))).Histories);

        var selected = From(-1);
        (selected.TeamIds, selected.PropertyIds) = (new() { crew }, new() { north });
        Assert.Contains("\"North Block\"", ReportingTests.Text(await locator.GetTeamLocatorHistoryReport(companyId, selected)));
        // With no property selected, the export no longer names North Block, so an empty selection
        // does not stand for every property.
        selected.PropertyIds.Clear();
        Assert.DoesNotContain("North Block", ReportingTests.Text(await locator.GetTeamLocatorHistoryReport(companyId, selected)));
    }
}
