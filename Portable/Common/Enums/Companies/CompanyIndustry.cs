/*
 * Company industry values. Other, value 0, is the only member declared.
 */
namespace BriroBex.Portable.Common.Enums.Companies;

public enum CompanyIndustry
{
    Other
}
