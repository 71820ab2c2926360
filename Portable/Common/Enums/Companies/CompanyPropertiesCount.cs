namespace BriroBex.Portable.Common.Enums.Companies;

public enum CompanyPropertiesCount
{
}
