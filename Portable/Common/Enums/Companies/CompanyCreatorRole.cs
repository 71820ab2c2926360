/*
 * Roles a company's creator can pick; PleaseSpecify shows as "Please specify".
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Companies;

public enum CompanyCreatorRole
{
    PropertyManager,
    Agency,
    BusinessOwner,
    Other,
    [Description("Please specify")]
    PleaseSpecify
}
