using System;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Companies;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class ContractorsTests
{
    [Fact]
    public async Task AddAContractorOnceThenAcceptItsInvite()
    {
        using var h = new ClientHarness();
        var farm = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        var fencers = (await new CompanyService(h.HttpService, h.ErrorService, h.UserService).CreateCompany(new CompanyCreateDto { Name = "Fencers " + Guid.NewGuid() })).Value;
        var contractors = new CompanyContractorService(h.HttpService, h.ErrorService);

        var found = (await contractors.SearchAvailableContractors(farm, "fencers", 10)).Single();
        Assert.Equal(fencers, found.CompanyId);
        var added = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = found.Id });
        var again = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = found.Id });

        Assert.Contains(ErrorCode.ContractorAlreadyExists, again.ErrorCodes);
        Assert.Empty(await contractors.SearchAvailableContractors(farm, "fencers", 10));
        Assert.True((await contractors.UpdateContractorApprovalStatus(farm, added.Content.Id, ApprovalStatus.Barred)).Content);
        Assert.Equal(ApprovalStatus.Barred, (await contractors.GetContractor(farm, added.Content.Id)).Status);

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

        var added = await contractors.AddContractor(new AddContractorDto { InvitingCompanyId = farm, ContractorProxyCompanyId = pre.Id, DontSendInviteEmail = true });

        Assert.Null(added.Content.ProxyCompany.CompanyId);
        Assert.Equal("Hedge Cutters", (await contractors.GetCurrentContractors(farm)).Single().Name);
    }
}
