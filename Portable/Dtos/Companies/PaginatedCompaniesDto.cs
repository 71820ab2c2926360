using System.Collections.Generic;
using BriroBex.Portable.Common.Interfaces;
using Portable.Dtos.SystemMaintenance;

namespace Portable.Dtos.Companies;

/// <summary>
/// One page of companies for the system admin table, and how many match in all.
/// </summary>
public class PaginatedCompaniesDto : IBatch<CompanyDetailsForSystemDto>
{
    public List<CompanyDetailsForSystemDto> Items { get; set; } = new();
    public int Total { get; set; }
}
