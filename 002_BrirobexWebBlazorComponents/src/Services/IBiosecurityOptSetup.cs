/*
 * Tracks a user's approvals of monitoring companies. Setup loads them for a page, and
 * UpdateApproval and ApproveAll change them. The getters return approved, initially approved or
 * unapproved company ids.
 */
using Brirobex.WebBlazor.Components.ComponentInterfaces;
using Brirobex.WebBlazor.Components.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;
public interface IBiosecurityOptSetup
{
    List<MonitoringCompanyOptModel> Companies { get; }
    List<MonitoringCompanyOptModel> InitialCompanies { get; }

    Task Setup(ISetupBiosecurityOptPage setupBiosecurityOptPage);

    Task UpdateApproval(long monitoringCompanyId, bool approved);

    Task ApproveAll();

    List<long> GetApproved();

    List<long> GetInitiallyApproved();

    List<long> GetUnapproved();

    bool AnyCompaniesApprovedChanged();
}
