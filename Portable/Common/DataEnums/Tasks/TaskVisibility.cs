/*
 * Task visibility choices. Only CompaniesAndActiveProperties has a Description; the others show
 * their readable names.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.DataEnums.Tasks;

public enum TaskVisibility
{
    Private,
    ActiveCompany,
    Company,
    [Description("Companies and active properties")]
    CompaniesAndActiveProperties
}
