// Stand-in back end: a company's contractors. A company stands for itself as a proxy company with the same id.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;

namespace ApiServer;

public partial class Store
{
    public List<ContractorRecord> Contractors { get; } = new();

    public ContractorRecord FindContractor(long companyId, long contractorId) =>
        Contractors.FirstOrDefault(c => c.Id == contractorId && c.CompanyId == companyId && FindCompany(c.ProxyCompanyId) != null);
}

public class ContractorRecord
{
    public long Id { get; set; }
    /// <summary>The company that took the contractor on.</summary>
    public long CompanyId { get; set; }
    public long ProxyCompanyId { get; set; }
    public ApprovalStatus Status { get; set; }
    public long CreatedByUserId { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime? LastInvitedUtc { get; set; }
    public bool InviteAccepted { get; set; }
}
