/*
 * A pre-company with the id of the company that created it and its contact proxy user.
 */
namespace Portable.Dtos.Companies;

public class PreCompanyDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long CreatedByCompanyId { get; set; }
    public ContactProxyUserDto ContactProxyUser { get; set; }
}
