/*
 * Carries one monitoring company's details. MonitoringCompanyDetailsDtoEqualityComparer compares
 * all five properties and hashes them, so a new property must be added there too.
 */
namespace Portable.Dtos.FarmContent;

public class MonitoringCompanyDetailsDto
{
    public long? CompanyId { get; set; }
    public string Name { get; set; }
    public string IndustryIdName { get; set; }
    public string IndustryIdValue { get; set; }
    public bool IndustryIdShownToPropertyAdmins { get; set; }
}
