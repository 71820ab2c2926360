/*
 * Holds one nullable company id, so it can carry no company.
 */
namespace Portable.Dtos.Companies;

public class SharingCompanyDto
{
    public long? CompanyId { get; set; }
}
