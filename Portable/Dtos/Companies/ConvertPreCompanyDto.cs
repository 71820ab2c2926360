/*
 * Input for converting a pre-company. It carries the same company details as CompanyCreateDto,
 * under Company-prefixed names, except that it has no creator role.
 */
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Companies;

namespace Portable.Dtos.Companies;

public class ConvertPreCompanyDto
{
    public string CompanyName { get; set; }
    public SelectedCompanyType SelectedCompanyType { get; set; }
    public CompanySize CompanySize { get; set; }
    public string CompanyIndustry { get; set; }
    public CompanyPropertiesCount? CompanyPropertiesCount { get; set; }
    public bool StartTrial { get; set; }
}
