/*
 * A contractor as listed: id, name, proxy company, approval status, creating user and UTC creation
 * time, and the nullable last invite time. It also has flags for an invite in progress and for the
 * documents feature.
 */
using System;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using Portable.Dtos.Companies;
using Portable.Dtos.User;

namespace Portable.Dtos.Contractors;

public class ContractorDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public ProxyCompanyDto ProxyCompany { get; set; }
    public ApprovalStatus Status { get; set; }
    public UserProfileDto CreatedByUser { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime? LastInvitedUtc { get; set; }
    public bool IsSendingInvite { get; set; }
    public bool DocumentsFeatureEnabled { get; set; }
}
