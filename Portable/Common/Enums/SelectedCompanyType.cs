/*
 * Company kinds. Only AgencyOrManagementCompany has a Description for its display text.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums;

public enum SelectedCompanyType
{
    Unknown,
    Business,
    Organisation,
    Agent,
    [Description("Agency or management company")]
    AgencyOrManagementCompany
}
