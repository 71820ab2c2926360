/*
 * Form model for creating a company; the industry, type, size and property-count enums are
 * nullable, so a choice the user has not made stays null instead of defaulting.
 */
namespace Brirobex.WebBlazor.Components.Models.Account;

using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Companies;

public class CreateCompanyModel
{
    public string CompanyName { get; set; }

    public CompanyIndustry? CompanyIndustry { get; set; }

    public SelectedCompanyType? CompanyType { get; set; }

    public CompanySize? CompanySize { get; set; }

    public CompanyPropertiesCount? CompanyPropertiesCount { get; set; }
}
