using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class VisitorsTests
{
    [Fact]
    public async Task WhosHereIsEmptyWithNoCheckIns()
    {
        using var h = new ClientHarness();
        var companyId = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);

        var visitors = await new CompanyService(h.HttpService, h.ErrorService, h.UserService).GetCompanyVisitors(companyId, null);

        Assert.Empty(visitors);
    }
}
