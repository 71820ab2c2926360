/*
 * A company document: its file, UTC creation and optional expiry, the creating company and user,
 * the proxy company it is for, the companies it is shared to, and a nullable contractor id.
 */
using System;
using System.Collections.Generic;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace Portable.Dtos.CompanyDocuments;

public class CompanyDocumentDto
{
    public long Id { get; set; }
    public CompanyDocumentFileDto Document { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime? ExpiryUtc { get; set; }
    public CompanyNameDto CreatedByCompany { get; set; }
    public ContactDto CreatedByUser { get; set; }
    public ProxyCompanyDto ForProxyCompany { get; set; }
    public List<CompanyNameDto> SharedToCompanies { get; set; }
    public long? FromContractorId { get; set; }
}
