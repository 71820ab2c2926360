/*
 * Exercises company workflows end to end through the client services. These cover creating and
 * finding companies, inviting and approving members, admin invites, bulk CSV invites in the
 * dialog, settings and billing, member removal and dashboard counts. Most tests start from
 * AdminWithCompany, which logs in the store's admin and creates one company; others reuse helpers
 * from the property and visitor tests. Invite codes, admin codes and users without a client page
 * are read or made directly in the harness's store. Switching users goes through fresh logins on
 * the same harness, because its single cookie-keeping HttpClient holds one session at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Companies;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Client.Services.Teams;
using BriroBex.Portable.Common.DataEnums.Subscription;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Portable.Dtos.CompanyDashboard;
using Portable.Dtos.Companies;
using Portable.Dtos.Logon;
using Portable.Dtos.Subscription;
using Portable.Dtos.Teams;
using Portable.Dtos.Users;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class CompanyTests
{
    /// <summary>
    /// The caller owns the returned harness and must dispose it, hence the using on each result;
    /// Value throws if the company could not be created, stopping the test at setup.
    /// </summary>
    private static async Task<(ClientHarness h, CompanyService companies, long companyId)> AdminWithCompany(string name)
    {
        var h = new ClientHarness();
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var companies = new CompanyService(h.HttpService, h.ErrorService, h.UserService);
        var id = await companies.CreateCompany(new CompanyCreateDto { Name = name });
        return (h, companies, id.Value);
    }

    [Fact]
    public async Task CreateThenFindCompanyAndTakenNameIsRefused()
    {
        var (h, companies, id) = await AdminWithCompany("Acme Farms");
        using var _ = h;

        // Lower-case "acme" still finds the company, so search ignores case; 10 caps the results.
        var found = await companies.SearchCompaniesIncludeLogo("acme", 10);
        Assert.Equal(id, Assert.Single(found.CompanySearchResultDtos).Id);
        Assert.Empty((await companies.SearchCompaniesIncludeLogo("zzz", 10)).CompanySearchResultDtos);

        // Padding and case do not make a new name: the taken name is refused and null comes back.
        Assert.Null(await companies.CreateCompany(new CompanyCreateDto { Name = " acme farms " }));
        Assert.False(await companies.CheckCompanyAvailable("ACME FARMS"));
        Assert.True(await companies.CheckCompanyAvailable("Beta Orchards"));
    }

    [Fact]
    public async Task InvitedMemberIsActiveThenAdminOnlyAfterAcceptingEachInviteWithItsCode()
    {
        var (h, companies, companyId) = await AdminWithCompany("Acme Farms");
        using var __ = h;
        var memberships = new MembershipService(h.HttpService, h.ErrorService);

        var invite = new CreatePreUserDto { Email = "bob@example.com", FirstName = "Bob", LastName = "Smith" };
        var invited = (await memberships.InviteToCompany(invite, companyId)).Content.InvitedMember;
        Assert.Equal(CompanyMembershipDisplayStatus.Invited, invited.MembershipStatus);
        // Inviting the same email twice is refused with InvalidEmailAddress.
        Assert.Contains(ErrorCode.InvalidEmailAddress, (await memberships.InviteToCompany(invite, companyId)).ErrorCodes);

        Assert.Null(await h.UserService.PreUserAcceptCompanyInvite(invited.MembershipId, "wrong"));
        var code = h.Store.Memberships.Single(m => m.Id == invited.MembershipId).AuthCode;
        // A member's invite code is no admin invite.
        Assert.Equal(0, await h.UserService.AcceptCompanyAdmin(invited.MembershipId, code));
        // Accepting with the right code answers the company's name.
        Assert.Equal("Acme Farms", await h.UserService.PreUserAcceptCompanyInvite(invited.MembershipId, code));

        var table = await memberships.GetMembersForTable(companyId);
        Assert.Equal(CompanyMembershipDisplayStatus.Active, table.Single(m => m.MembershipId == invited.MembershipId).MembershipStatus);
        // Two members: the admin who created the company and the accepted invitee.
        Assert.Equal(2, (await h.HttpService.Get<CompanyDashboardDto>($"dashboard/companies/{companyId}")).Content.Teams.Metrics["Members"].Number);

        // Company settings' ADD ADMIN then SAVE sends the member an admin invite: an admin once it is accepted.
        var admins = await companies.GetCompanyAdmins(companyId);
        // The current admins are spread into a new list with the invitee added, so none of them is
        // dropped.
        Assert.True(await companies.PostCompanyAdmins(companyId, [.. admins, new CompanyAdminDto { MembershipId = invited.MembershipId }]));
        // Still one admin: the new admin only counts once the admin invite is accepted.
        Assert.Single(await companies.GetCompanyAdmins(companyId));
        // The admin invite has its own code, separate from the membership's AuthCode.
        var adminCode = h.Store.Memberships.Single(m => m.Id == invited.MembershipId).AdminAuthCode;
        Assert.Equal(companyId, await h.UserService.AcceptCompanyAdmin(invited.MembershipId, adminCode));
        Assert.Equal(2, (await companies.GetCompanyAdmins(companyId)).Count);
    }

    [Fact]
    public async Task ABulkInviteTheServerRefusesIsNotReportedAsSent()
    {
        var (h, _, companyId) = await AdminWithCompany("Acme Farms");
        using var __ = h;
        await using var ctx = h.Components();
        var sent = 0;
        var dialog = ctx.Render<InviteMemberDialog>(p => p.Add(x => x.CompanyId, companyId).Add(x => x.Members, new List<CompanyMemberModel>())
            .Add(x => x.IsVisible, true).Add(x => x.InviteSent, () => sent++));
        dialog.FindAll("button").First(b => b.TextContent.Contains(Resource.UploadCsv)).Click();
        // The file input appears only after the dialog re-renders, so the test polls for it for up
        // to 30 seconds.
        dialog.WaitForAssertion(() => dialog.FindComponent<InputFile>(), TimeSpan.FromSeconds(30));
        // One header row and one person, as the bulk invite reads it.
        dialog.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("FirstName,LastName,Email\nBob,Smith,bob@example.com", "invite.csv"));
        // A lambda so each call queries fresh markup; Single throws until exactly one enabled Next
        // button exists, which WaitForAssertion retries.
        var next = () => dialog.FindAll("button").Single(b => b.TextContent.Trim() == Resource.Next && !b.HasAttribute("disabled"));
        dialog.WaitForAssertion(() => next(), TimeSpan.FromSeconds(30));

        // The session ends before Next, so the server refuses the invites.
        await h.Authentication().Logout();
        next().Click();

        // The last button becoming enabled again marks that the refused request has finished.
        dialog.WaitForAssertion(() => Assert.False(dialog.FindAll("button").Last().HasAttribute("disabled")), TimeSpan.FromSeconds(30));
        Assert.Equal(0, sent);
        Assert.DoesNotContain(Resource.UserInviteSuccessHeading, dialog.Markup);
        // The invitee was never created on the server either.
        Assert.DoesNotContain(h.Store.Users, u => u.Email == "bob@example.com");
    }

    [Fact]
    public async Task CompanySettingsRenameShowsInUserInfoAndBillingStaysUnpaid()
    {
        var (h, companies, companyId) = await AdminWithCompany("Acme Farms");
        using var _ = h;

        Assert.True(await companies.PostCompanySettings(companyId, new UpdateCompanySettingsDto { CompanyName = "Acme Orchards", CompanyDescription = "Apples" }));
        // A blank name is refused and the earlier rename stands.
        Assert.False(await companies.PostCompanySettings(companyId, new UpdateCompanySettingsDto { CompanyName = " " }));
        Assert.Equal("Apples", (await companies.GetCompanySettings(companyId)).CompanyDescription);
        // The new name reaches the logged-in user's active company.
        Assert.Equal("Acme Orchards", (await h.UserService.GetLoggedInUserAsync(true)).ActiveCompany.Name);

        var subscriptions = new SubscriptionService(h.HttpService, h.ErrorService);
        // Checkout for an unpaid company answers with errors.
        Assert.NotEmpty((await subscriptions.GetCompanyPropertiesCheckout(companyId, new CompanyPropertiesSubscriptionUpdateDto())).ErrorCodes);
        Assert.Equal(PropertySubscriptionLevel.Free, (await subscriptions.GetCompanySubscriptionInfo(companyId)).PropertySubscriptionLevel);
    }

    [Fact]
    public async Task ARemovedMemberLeavesTheTeamsAndTheRemovingAdminBecomesContactOfTheirProperties()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Kauri Farms");
        var north = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "North Block");
        var mia = h.Store.AddUser("mia@example.nz", "Mia12345!", "Mia", "Moana");
        // Mia joins by bulk add, so she can be put in a team and made a property's contact.
        await new BulkMembershipService(h.HttpService, h.ErrorService).BulkAdd(companyId, new[] { "mia@example.nz" });
        var teams = new TeamService(h.HttpService, h.ErrorService);
        var crew = (await teams.CreateTeam(companyId, new TeamCreateDto { Name = "Crew" })).Content;
        var available = await teams.GetAvailableCompanyMembersForTeam(crew);
        // Every available member is selected, so the team holds the admin and Mia before the
        // removal.
        available.ForEach(m => m.Selected = true);
        await teams.AddTeamMembers(crew, available);
        var propertyTeams = new PropertyTeamService(h.HttpService, h.ErrorService);
        await propertyTeams.AddTeamToProperty(north, crew);
        // Mia is set as the property's contact, so the removal has to reassign it.
        Assert.True(await propertyTeams.UpdateCompanyContactForProperty(north, companyId, mia.Id));
        var memberships = new MembershipService(h.HttpService, h.ErrorService);
        var miaMembership = (await memberships.GetMembersForTable(companyId)).Single(m => m.UserProfile.Email == "mia@example.nz").MembershipId;

        Assert.True((await memberships.RemoveMembership(companyId, miaMembership)).Content);

        // Only the admin remains in the team once Mia's membership is removed.
        Assert.Equal("System Administrator", Assert.Single((await teams.GetTeam(crew)).Members).FullName);
        var team = Assert.Single(await propertyTeams.GetPropertyTeams(north));
        // The contact falls to the store's admin, the one who removed her.
        Assert.Equal(h.Store.FindUser(ClientHarness.AdminEmail).Id, team.CompanyContactUserId);
    }

    [Fact]
    public async Task AJoinRequestShowsTheApproveButtonsAndApprovingMakesTheMemberActive()
    {
        var (h, companies, companyId) = await AdminWithCompany("Acme Farms");
        using var _ = h;
        // The store is shared with the in-process server's request handling, so the direct write
        // is made under its lock.
        lock (h.Store.Lock)
        {
            h.Store.AddUser("paul@example.com", ClientHarness.AdminPassword, "Paul", "Packer");
        }
        // The harness holds one session, so Paul logs in to make the request and the admin logs
        // back in to answer it.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = "paul@example.com", Password = ClientHarness.AdminPassword });
        Assert.True(await companies.RequestToJoinCompany(companyId));
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var memberships = new MembershipService(h.HttpService, h.ErrorService);

        // The members table gives a request its approve and deny buttons (Inviting) and its "requested" chip (Requesting).
        var request = (await memberships.GetMembersForTable(companyId)).Single(m => m.UserProfile.Email == "paul@example.com");
        Assert.True(request.MembershipStatus == CompanyMembershipDisplayStatus.Inviting && request.MembershipStatus == CompanyMembershipDisplayStatus.Requesting);
        // Approval turns the pending request into an active membership, checked next in the same
        // table.
        Assert.True(await memberships.ApproveMembershipRequest(companyId, request.MembershipId));
        Assert.Equal(CompanyMembershipDisplayStatus.Active, (await memberships.GetMembersForTable(companyId)).Single(m => m.MembershipId == request.MembershipId).MembershipStatus);
    }

    [Fact]
    public async Task TheDashboardCountsThePropertiesAndTheCheckInsOfTheRange()
    {
        using var h = new ClientHarness();
        var companyId = await PropertyTests.LogInWithCompany(h, "Green Acres");
        var farm = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "Green Acres Farm");
        await VisitorsTests.CheckIn(h, farm, await VisitorsTests.KioskOf(h, farm), "Ana", "ana@example.com");
        // The window runs from now plus days to two days after that: From(-1) spans yesterday to
        // tomorrow and holds the check-in just made, while From(1) spans tomorrow to three days
        // ahead and holds none.
        async Task<CompanyDashboardDto> From(int days) => (await h.HttpService.Post<CompanyDashboardDto>($"dashboard/companies/{companyId}/custom",
            new CompanyDashboardFilterDto { StartDateUtc = DateTime.UtcNow.AddDays(days), EndDateUtc = DateTime.UtcNow.AddDays(days + 2) })).Content;

        Assert.Equal(1, (await h.HttpService.Get<CompanyDashboardDto>($"dashboard/companies/{companyId}")).Content.Properties.Metrics["Properties"].Number);
        // The single check-in makes its visitor the only champion.
        Assert.Equal("Ana", Assert.Single((await From(-1)).CheckIns.CheckInChampions).Name);
        Assert.Equal(0, (await From(1)).CheckIns.NumCheckIns);
    }
}
