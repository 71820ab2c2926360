/*
 * Wraps a list of pre-companies. The list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Companies;

public class ClaimablePreCompaniesDto
{
    public List<PreCompanyDto> PreCompanies { get; set; } = new();
}
