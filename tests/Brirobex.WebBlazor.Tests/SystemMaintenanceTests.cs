using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Companies;
using Brirobex.WebBlazor.Client.Services.Teams;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Services;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.Logon;
using Portable.Dtos.Monitor;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.Teams;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class SystemMaintenanceTests
{
    /// <summary>The client's system maintenance service is internal to the client; it is made as Program makes it.</summary>
    private static ISystemMaintenanceService SystemService(ClientHarness h) =>
        (ISystemMaintenanceService)Activator.CreateInstance(
            typeof(UserService).Assembly.GetType("Brirobex.WebBlazor.Client.Services.SystemMaintenanceService"),
            h.HttpService, h.ErrorService, h.Settings);

    private static async Task LogIn(ClientHarness h, string email, string password)
    {
        var response = await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = email, Password = password });
        // Checked here so a failed login shows up at once rather than as a later denied call.
        Assert.True(response.Content.LoginSucceeded);
    }

    private static async Task<long> AddCompany(ClientHarness h, string name) =>
        (await h.HttpService.Post<long?>("companies/create", new CompanyCreateDto { Name = name })).Content.Value;

    [Fact]
    public async Task CompaniesAreSearchedPagedAndEdited()
    {
        using var h = new ClientHarness();
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var service = SystemService(h);
        var kauri = await AddCompany(h, "Kauri Farms");
        await AddCompany(h, "Totara Orchards");
        await AddCompany(h, "Kahikatea Kiwifruit");

        // "  ka " is trimmed and matched without case. It finds Kauri Farms and Kahikatea
        // Kiwifruit but not Totara. Total counts both matches while this page holds one, and name
        // order puts Kahikatea first.
        var found = await service.GetCompanies(0, 1, "  ka ", sortColumn: CompaniesSortColumn.Name);
        Assert.Equal(2, found.Total);
        Assert.Equal("Kahikatea Kiwifruit", Assert.Single(found.Items).Name);

        Assert.True(await service.UpdateCompany(kauri, "NZ", "cb-1"));
        // A company can also be found by searching for its id as text.
        var edited = (await service.GetCompanies(search: kauri.ToString())).Items.Single();
        Assert.Equal(("NZ", "cb-1"), (edited.CountryCode, edited.ChargeBeeId));
        // A company with a billing account is not deleted.
        Assert.False((await service.CheckCompanyCanBeDeleted(kauri)).CanDelete);
        // Clearing the billing id to an empty string is what makes the company deletable.
        Assert.True(await service.UpdateCompany(kauri, "NZ", ""));
        Assert.True((await service.CheckCompanyCanBeDeleted(kauri)).CanDelete);
        Assert.True(await service.DeleteCompany(kauri));
        Assert.Equal(2, (await service.GetCompanies()).Total);
    }

    [Fact]
    public async Task CountriesAnalyticsAndTrialConfiguration()
    {
        using var h = new ClientHarness();
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var service = SystemService(h);

        Assert.True(await service.UpsertCountry(new CountryDto { Name = "New Zealand", IsoDualCode = "NZ", PhonePrefixSortOrder = 2 }));
        Assert.True(await service.UpsertCountry(new CountryDto { Name = "Australia", IsoDualCode = "AU", PhonePrefixSortOrder = 1 }));
        // Upsert matches on the ISO code without case, so "nz" replaces the New Zealand entry
        // instead of adding a third country.
        Assert.True(await service.UpsertCountry(new CountryDto { Name = "Aotearoa", IsoDualCode = "nz", PhonePrefixSortOrder = 3 }));
        // A blank name is rejected.
        Assert.False(await service.UpsertCountry(new CountryDto { Name = " ", IsoDualCode = "FJ" }));
        // Listed by PhonePrefixSortOrder: Australia is 1 and Aotearoa is 3.
        Assert.Equal(new[] { "Australia", "Aotearoa" }, (await service.GetAllCountriesInPrefixOrder()).Select(c => c.Name));

        await AddCompany(h, "Kauri Farms");
        var stats = await service.GetAnalyticsStats();
        // One user (the admin), one company, and the admin counted as its company admin.
        Assert.Equal((1, 1, 1), (stats.TotalNumberOfUsers, stats.TotalNumberOfCompanies, stats.TotalNumberOfCompanyAdmins));

        var trials = new TrialService(h.HttpService, h.ErrorService);
        var config = await trials.GetTrialConfiguration();
        Assert.False(config.IsTrialsAutoStartEnabled);
        config.TrialLength = 30;
        Assert.True(await trials.SaveTrialConfiguration(config));
        Assert.Equal(30, (await trials.GetTrialConfiguration()).TrialLength);
    }

    [Fact]
    public async Task PrivilegedUsersAccessOtherUsersAndSetTheBanner()
    {
        using var h = new ClientHarness();
        h.Store.AddUser("helper@brirobex.co.nz", "Helper123!", "Hana", "Helper");
        var farmer = h.Store.AddUser("farmer@example.nz", "Farmer123!", "Fred", "Farmer");
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var service = SystemService(h);

        // An unknown email gives null rather than an error list.
        Assert.Null(await service.SetUserPrivilegeLevel("nobody@brirobex.co.nz", ElevatedPrivilege.Standard));
        var promoted = await service.SetUserPrivilegeLevel("helper@brirobex.co.nz", ElevatedPrivilege.Standard);
        Assert.Equal("Hana Helper", promoted.FullName);
        // Two users: the admin and the newly promoted helper.
        Assert.Equal(2, (await service.GetAllUsersWithElevatedPrivileges()).Count);

        Assert.Empty((await h.HttpService.Post<bool>("system-status",
            new StatusBannerMessageDto { Title = "Upgrade", Body = "Tonight", ExpiryTimeUtc = DateTime.UtcNow.AddHours(1) })).ErrorCodes);
        // Logged out so the next login runs as the helper with the agent role.
        await h.Authentication().Logout();

        // Standard privileges make an agent, who may act as another user but not manage privileges.
        await LogIn(h, "helper@brirobex.co.nz", "Helper123!");
        var helper = (await h.AuthState.GetAuthenticationStateAsync()).User;
        Assert.True(helper.IsInRole(UserRoleType.Agent.ToString()));
        Assert.False(helper.IsInRole(UserRoleType.Admin.ToString()));
        // An agent gets null here: only privilege management is denied.
        Assert.Null(await service.GetAllUsersWithElevatedPrivileges());
        // The banner the admin set is readable by other users.
        Assert.Equal("Upgrade", (await h.HttpService.Get<StatusBannerMessageDto>("system-status")).Content.Title);

        Assert.Contains(ErrorCode.NotFound, (await h.UserService.SetUserToAccess("nobody@example.nz")).ErrorCodes);
        // The user to act as can be given by id as text. The NotFound case above used an unknown
        // email.
        Assert.Empty((await h.UserService.SetUserToAccess(farmer.Id.ToString())).ErrorCodes);
        var acting = await h.UserService.GetLoggedInUserAsync(true);
        // IsGhosting marks that the logged-in agent is acting as another user.
        Assert.Equal(("farmer@example.nz", true), (acting.Email, acting.IsGhosting));

        // Null ends the acting, and the agent is back as itself.
        Assert.Empty((await h.UserService.SetUserToAccess(null)).ErrorCodes);
        var back = await h.UserService.GetLoggedInUserAsync(true);
        Assert.Equal(("helper@brirobex.co.nz", false), (back.Email, back.IsGhosting));
    }

    [Fact]
    public async Task BiosecurityCompaniesKeepFormsJobsAndMovements()
    {
        using var h = new ClientHarness();
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var service = SystemService(h);
        var osi = await AddCompany(h, "Biosecure Ltd");
        await AddCompany(h, "Kauri Farms");
        // A company is not listed as biosecurity until its feature is switched on.
        Assert.Empty((await h.HttpService.Get<List<CompanyNameDto>>("OsiSystemMaintenance/GetOsiCompanies")).Content);

        Assert.True(await service.UpdateCompanySeatsAndFeatures(osi, new SystemCompanyFeaturesUpdateDto { IsOsiEnabled = true }));
        Assert.Equal("Biosecure Ltd", Assert.Single((await h.HttpService.Get<List<CompanyNameDto>>("OsiSystemMaintenance/GetOsiCompanies")).Content).Name);

        // A question without a Title is rejected.
        var untitled = await h.HttpService.Post<object>("OsiSystemMaintenance/FormTemplate",
            new SetMovementFormTemplateDto { CompanyId = osi, Questions = new() { new FormTemplateQuestionDto { Tag = "stock" } } });
        Assert.NotEmpty(untitled.ErrorCodes);
        await h.HttpService.Post<object>("OsiSystemMaintenance/FormTemplate", new SetMovementFormTemplateDto
        {
            CompanyId = osi,
            Questions = new() { new FormTemplateQuestionDto { Title = "Stock count", Tag = "stock" }, new FormTemplateQuestionDto { Title = "Truck", Tag = "truck" } }
        });
        var form = await h.HttpService.Get<GetMovementFormTemplateDto>($"OsiSystemMaintenance/FormTemplate?id={osi}");
        // Questions come back in the order they were saved.
        Assert.Equal(new[] { "stock", "truck" }, form.Content.Questions.Select(q => q.Tag));

        Assert.True(await service.AddJob(new JobDto { Name = "Shearing" }));
        Assert.True(await service.AddJob(new JobDto { Name = "Drenching", IsHighRisk = true }));
        // First() relies on the job list putting Drenching before Shearing.
        var drenching = (await service.GetJobs()).Jobs.First();
        await h.HttpService.Post<NoContentResponse>("OsiSystemMaintenance/SetJobs/",
            new MonitoringCompanyJobIdsDto { MonitoringCompanyId = osi, JobIds = new() { drenching.Id, 999 } });
        var jobs = (await h.HttpService.Get<SelectedJobsDto>($"OsiSystemMaintenance/GetJobs/{osi}")).Content;
        Assert.Equal((2, "Drenching"), (jobs.JobMasterList.Count, Assert.Single(jobs.SelectedJobs).Name));

        var movements = new MovementsService(h.HttpService, h.ErrorService);
        // A row without a destination industry id fails the upload.
        Assert.False(await movements.UploadMovements(osi, OsiConnectionType.NrlTransfer,
            new() { new MovementUploadCsvRow { SourcePropertyBrirobexId = 5 } }));
        Assert.True(await movements.UploadMovements(osi, OsiConnectionType.NrlTransfer,
            new() { new MovementUploadCsvRow { SourcePropertyBrirobexId = 5, DestinationPropertyIndustryId = "NZ-77" } }));
        // Only the accepted upload's single row is stored for the company.
        Assert.Single(h.Store.OsiUploadedMovements[osi]);
    }

    [Fact]
    public async Task SignedOutOrUnprivilegedUsersGetNoSystemData()
    {
        using var h = new ClientHarness();
        h.Store.AddUser("farmer@example.nz", "Farmer123!", "Fred", "Farmer");
        await LogIn(h, "farmer@example.nz", "Farmer123!");
        var service = SystemService(h);

        // Non-admins get null from the system service rather than an error.
        Assert.Null(await service.GetCompanies());
        Assert.Contains(ErrorCode.Forbidden, (await h.UserService.SetUserToAccess(ClientHarness.AdminEmail)).ErrorCodes);
        // Posting a banner as a farmer is refused.
        Assert.NotEmpty((await h.HttpService.Post<bool>("system-status", new StatusBannerMessageDto { Title = "Mine" })).ErrorCodes);
    }

    [Fact]
    public async Task BulkUploadAddsTheNamedRowsToTheCompanyAndReportsTheRest()
    {
        using var h = new ClientHarness();
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var companyId = await AddCompany(h, "Hill Farms");
        var service = SystemService(h);
        // The third data row has no name, so it is skipped and listed in the report.
        var csv = System.Text.Encoding.UTF8.GetBytes("Name,Address\nNorth Block,1 Ridge Road\nRiver Flats,2 River Road\n,3 Gully Road\n");

        Assert.True(await service.BulkUpload(new BulkUploadDto { CompanyId = companyId, ConnectionType = BriroBex.Portable.Common.DataEnums.CompanyFarmConnectionType.Owned, Name = "Intake", NewFileData = csv }));

        // Only named rows become properties, in file order.
        Assert.Equal(new[] { "North Block", "River Flats" }, h.Store.CompanyProperties(companyId).Select(p => p.Name));
        var report = await service.DownloadBulkUploadReport((await service.GetBulkUploadReportFilenames()).Filenames.Single());
        Assert.Contains("Skipped", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(report.Bytes)));
    }

    [Fact]
    public async Task UsersBulkUploadRegistersTheUsersOfACsvAndReportsABadRow()
    {
        using var h = new ClientHarness();
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        // Loose mode returns defaults for JavaScript calls no test has set up.
        await using var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMudServices();
        ctx.Services.AddSingleton(SystemService(h));
        // The popover provider is rendered first because MudBlazor popovers inside the component
        // need it present.
        ctx.Render<MudBlazor.MudPopoverProvider>();
        var upload = ctx.Render<BulkUploadUsers>();

        upload.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(
            "FirstName,LastName,Email,PhoneNumber\nAni,Aroha,ani@example.nz,\nBen,Brown,ben@example.nz,021 555 0101\nCal,Cole,cal.example.nz,\n", "users.csv"));
        upload.FindAll("button").Single(b => b.TextContent.Contains("Bulk Upload Users")).Click();

        // The upload runs asynchronously, so the markup is polled until the count appears.
        upload.WaitForAssertion(() => Assert.Contains("Users added: 2", upload.Markup));
        // Row numbers count the header as row 1, so the third user is row 4.
        Assert.Equal("Row 4: \"cal.example.nz\" is not a valid email address", upload.Find("li").TextContent);
        Assert.Equal(("Ben Brown", "021 555 0101"), (ApiServer.Store.FullName(h.Store.FindUser("ben@example.nz")), h.Store.FindUser("ben@example.nz").PhoneNumber));
    }

    [Fact]
    public async Task MembersAreAddedByTheEmailsOfRegisteredUsersWhoAreNotMembersYet()
    {
        using var h = new ClientHarness();
        var ani = h.Store.AddUser("ani@example.nz", "Ani12345!", "Ani", "Aroha");
        await LogIn(h, ClientHarness.AdminEmail, ClientHarness.AdminPassword);
        var companyId = await AddCompany(h, "Hill Farms");

        var result = await new BulkMembershipService(h.HttpService, h.ErrorService)
            .BulkAdd(companyId, new[] { "ani@example.nz", "nobody@example.nz", ClientHarness.AdminEmail });

        Assert.Equal(new[] { "ani@example.nz" }, result.SuccessfullyAddedEmails);
        // The unknown email and the admin, already a member as the company's creator, fail, in
        // input order.
        Assert.Equal(new[] { "nobody@example.nz", ClientHarness.AdminEmail }, result.FailedToAddEmails);
        Assert.Equal(companyId, Assert.Single(h.Store.ActiveMemberships(ani.Id)).CompanyId);
    }

    [Fact]
    public async Task TransferredPropertiesLeaveTheirTeamsAndBelongPubliclyToTheCompanyWithTheEmailAsContact()
    {
        using var h = new ClientHarness();
        var kauri = await PropertyTests.LogInWithCompany(h, "Kauri Farms");
        var properties = new PropertyService(h.HttpService, h.ErrorService, h.UserService);
        var north = await PropertyTests.AddProperty(properties, "North Block");
        await PropertyTests.AddProperty(properties, "River Flats");
        var teams = new TeamService(h.HttpService, h.ErrorService);
        var crew = (await teams.CreateTeam(kauri, new TeamCreateDto { Name = "Crew" })).Content;
        Assert.True(await teams.AssignToProperties(crew, new() { north }));
        // Made private directly in the store so the transfer can be seen making it public.
        h.Store.FindProperty(north).IsPublic = false;
        var totara = await AddCompany(h, "Totara Orchards");
        var ben = h.Store.AddUser("ben@example.nz", "Ben12345!", "Ben", "Brown");
        var service = SystemService(h);

        // Rejected while the contact email is not yet a member of the receiving company.
        Assert.Contains(ErrorCode.InvalidEmailAddress, (await service.TransferProperties(totara, "ben@example.nz", new[] { north })).ErrorCodes);
        await new BulkMembershipService(h.HttpService, h.ErrorService).BulkAdd(totara, new[] { "ben@example.nz" });
        // One unknown property id among those sent gives PropertyNotFound.
        Assert.Contains(ErrorCode.PropertyNotFound, (await service.TransferProperties(totara, "ben@example.nz", new[] { north, 999 })).ErrorCodes);
        Assert.True((await service.TransferProperties(totara, "ben@example.nz", new[] { north })).Content);

        Assert.Equal("North Block", Assert.Single(h.Store.CompanyProperties(totara)).Name);
        Assert.Equal("River Flats", Assert.Single(h.Store.CompanyProperties(kauri)).Name);
        // The transferred property is taken off the old company's team.
        Assert.Empty((await teams.GetTeam(crew)).AssignedProperties);
        Assert.True(h.Store.FindProperty(north).IsPublic);
        // The contact is keyed by (property, company).
        Assert.Equal(ben.Id, h.Store.PropertyCompanyContacts[(north, totara)]);
    }

    [Fact]
    public async Task AMergedCompanysMembersPropertiesAndTeamsGoToTheRetainedCompanyAndItIsRemoved()
    {
        using var h = new ClientHarness();
        var totara = await PropertyTests.LogInWithCompany(h, "Totara Orchards");
        var north = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "North Block");
        var ani = h.Store.AddUser("ani@example.nz", "Ani12345!", "Ani", "Aroha");
        await new BulkMembershipService(h.HttpService, h.ErrorService).BulkAdd(totara, new[] { "ani@example.nz" });
        var teams = new TeamService(h.HttpService, h.ErrorService);
        var crew = (await teams.CreateTeam(totara, new TeamCreateDto { Name = "Crew" })).Content;
        var available = await teams.GetAvailableCompanyMembersForTeam(crew);
        available.ForEach(m => m.Selected = true);
        await teams.AddTeamMembers(crew, available);
        var kauri = await AddCompany(h, "Kauri Farms");
        var service = SystemService(h);

        // Merging a company into itself is refused.
        Assert.False((await service.MergeCompanies(kauri, new[] { kauri })).IsSuccess);
        Assert.True((await service.MergeCompanies(kauri, new[] { totara })).IsSuccess);

        // The first argument is the retained company. The merged one is removed, leaving only
        // Kauri Farms.
        Assert.Equal("Kauri Farms", Assert.Single((await service.GetCompanies()).Items).Name);
        Assert.Equal(kauri, Assert.Single(h.Store.ActiveMemberships(ani.Id)).CompanyId);
        Assert.Equal(north, Assert.Single(h.Store.CompanyProperties(kauri)).Id);
        Assert.Equal(crew, Assert.Single((await teams.GetManageableTeams(kauri)).Teams).Id);
        // The admin, a member of both, keeps the retained company's membership, which is now the team's member.
        Assert.Equal(new[] { "Ani Aroha", "System Administrator" }, (await teams.GetTeam(crew)).Members.Select(m => m.FullName).OrderBy(n => n));
        // Every team member's membership now belongs to the retained company.
        Assert.All(h.Store.FindTeam(crew).Members, tm => Assert.Equal(kauri, h.Store.Memberships.Single(m => m.Id == tm.CompanyMembershipId).CompanyId));
    }
}
