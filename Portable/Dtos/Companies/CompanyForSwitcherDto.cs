/*
 * One company of a user's; UserInfoDto extensions find it by Id and read IsAdmin.
 */
namespace Portable.Dtos.Companies;

public class CompanyForSwitcherDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool IsAdmin { get; set; }
}
