/*
 * Input for creating a company: name, selected type, size, free-text industry, a properties count
 * that may be null, the creator's role, and whether to start a trial.
 */
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Companies;

namespace Portable.Dtos.Companies;

public class CompanyCreateDto
{
    public string Name { get; set; }
    public SelectedCompanyType Type { get; set; }
    public CompanySize Size { get; set; }
    public string Industry { get; set; }
    public CompanyPropertiesCount? PropertiesCount { get; set; }
    public string CompanyCreatorRole { get; set; }
    public bool StartTrial { get; set; }
}
