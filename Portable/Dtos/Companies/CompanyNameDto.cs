/*
 * A company's id and name; CompanySearchResultDto extends it with a logo.
 */
namespace Portable.Dtos.Companies;

public class CompanyNameDto
{
    public long Id { get; set; }
    public string Name { get; set; }
}
