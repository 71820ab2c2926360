/*
 * Exercises the client's contractor services against an in-process server that ClientHarness
 * starts for each test. Each test first gets a logged-in admin with a company from
 * TasksTests.AdminWithCompany. It then drives CompanyService, PreCompanyService,
 * CompanyContractorService and the user and authentication services in sequence, checking the
 * client results. Where no client call exposes a value, it reads the server's store. The claim
 * test switches identity partway through, so the order of its logout and later login matters.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Companies;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;
using Portable.Dtos.Logon;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class ContractorsTests
{
    [Fact]
    public async Task AddAContractorOnceThenAcceptItsInvite()
    {
        // Every test builds its own harness, so its store holds only the admin at the start and no
        // test sees another test's companies.
        using var h = new ClientHarness();
        var farm = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        // The Guid suffix keeps the name distinct, because the search below matches on "fencers"
        // and expects exactly one hit.
        var fencers = (await new CompanyService(h.HttpService, h.ErrorService, h.UserService).CreateCompany(new CompanyCreateDto { Name = "Fencers " + Guid.NewGuid() })).Value;
        var contractors = new CompanyContractorService(h.HttpService, h.ErrorService);

        // The hit's Id is a proxy id used for adding the contractor. It differs from CompanyId,
        // which is the real company created above.
        var found = (await contractors.SearchAvailableContractors(farm, "fencers", 10)).Single();
        Assert.Equal(fencers, found.CompanyId);
        var added = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = found.Id });
        // Adding the same proxy a second time must fail with ContractorAlreadyExists rather than
        // create a second contractor.
        var again = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = found.Id });

        Assert.Contains(ErrorCode.ContractorAlreadyExists, again.ErrorCodes);
        // Once added, the company drops out of the available search, so the same query now yields
        // nothing.
        Assert.Empty(await contractors.SearchAvailableContractors(farm, "fencers", 10));
        Assert.True((await contractors.UpdateContractorApprovalStatus(farm, added.Content.Id, ApprovalStatus.Barred)).Content);
        Assert.Equal(ApprovalStatus.Barred, (await contractors.GetContractor(farm, added.Content.Id)).Status);

        // The first accept succeeds and repeating the same invite reports false, so an invite is
        // accepted only once.
        var invite = new AcceptContractorInviteDto { InvitingCompanyId = farm, InvitedCompanyId = fencers };
        Assert.True((await contractors.AcceptInvite(invite)).Content);
        Assert.False((await contractors.AcceptInvite(invite)).Content);
    }

    [Fact]
    public async Task ACompanyNewToTheProductIsInvitedAsAContractorByItsName()
    {
        using var h = new ClientHarness();
        var farm = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        var pre = (await new PreCompanyService(h.HttpService, h.ErrorService).CreatePreCompany(farm, new PreCompanyCreateDto { CompanyName = "Hedge Cutters", Email = "hana@example.com" })).Content;
        var contractors = new CompanyContractorService(h.HttpService, h.ErrorService);

        // DontSendInviteEmail stops the server from sending mail for a company that has no
        // registered account.
        var added = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = pre.Id, DontSendInviteEmail = true });

        // A pre-company has no real company yet, so the proxy carries no CompanyId, while the
        // contractor list still shows the pre-company's name.
        Assert.Null(added.Content.ProxyCompany.CompanyId);
        Assert.Equal("Hedge Cutters", (await contractors.GetCurrentContractors(farm)).Single().Name);
    }

    [Fact]
    public async Task ANewContractorCompanyIsClaimedByItsContactWhoRegistersThroughTheLink()
    {
        using var h = new ClientHarness();
        var farm = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        var preCompanies = new PreCompanyService(h.HttpService, h.ErrorService);
        var pre = (await preCompanies.CreatePreCompany(farm, new PreCompanyCreateDto { CompanyName = "Drain Diggers", FullName = "Dana Digger", Email = "dana@example.com" })).Content;
        var contractors = new CompanyContractorService(h.HttpService, h.ErrorService);
        await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = pre.Id, DontSendInviteEmail = true });
        // The codes an invite email would carry are read straight from the store, because no
        // client call returns them.
        var link = h.Store.PreCompanies.Single(p => p.Id == pre.Id); // the codes of the logged claim link
        // Logging out makes the claim steps run as the unregistered contact rather than as the
        // admin.
        await h.Authentication().Logout();

        var contact = (await preCompanies.GetPreCompany(pre.Id, link.AuthCode)).Content.ContactProxyUser;
        Assert.Null(contact.UserId);
        // The pre-user's first name is the first word of the FullName given when the pre-company
        // was created.
        Assert.Equal("Dana", (await h.UserService.GetPreUser(contact.PreUserId.Value, link.ContactAuthCode)).FirstName);
        var registered = (await h.UserService.CompletePreUserRegistration(contact.PreUserId.Value, link.ContactAuthCode,
            new CompleteRegistrationDto { FirstName = "Dana", LastName = "Digger", Password = "Passw0rd!" })).Content;
        Assert.Equal(pre.Id, (await preCompanies.GetClaimablePreCompanies(registered.UserId.Value)).PreCompanies.Single().Id);
        // ConvertPreCompany returns the id of the real company made by the claim. It is compared
        // below with the contractor's proxy.
        var claimed = await preCompanies.ConvertPreCompany(pre.Id, registered.UserId.Value, new ConvertPreCompanyDto());

        // The admin logs back in because the contractor list belongs to the inviting company.
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var contractor = (await contractors.GetCurrentContractors(farm)).Single();
        Assert.Equal(claimed, contractor.ProxyCompany.CompanyId);
        Assert.Equal("Drain Diggers", contractor.Name);
    }
}
