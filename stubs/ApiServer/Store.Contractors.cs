// Stand-in back end: a company's contractors. A company stands for itself as a proxy company with the same id, and so
// does a pre-company (a company new to the product that a company invited by name and email).
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using Portable.Dtos.Companies;

namespace ApiServer;

public partial class Store
{
    public List<ContractorRecord> Contractors { get; } = new();

    public ContractorRecord FindContractor(long companyId, long contractorId) =>
        Contractors.FirstOrDefault(c => c.Id == contractorId && c.CompanyId == companyId && ProxyCompany(c.ProxyCompanyId) != null);

    /// <summary>The company or pre-company of this id as a proxy company, or null when there is neither.</summary>
    public ProxyCompanyDto ProxyCompany(long id) =>
        FindCompany(id) is { } company ? new ProxyCompanyDto { Id = id, CompanyId = id, Name = company.Name }
        : PreCompanies.FirstOrDefault(p => p.Id == id) is { } pre ? new ProxyCompanyDto { Id = id, PreCompanyId = id, Name = pre.Name } : null;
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
