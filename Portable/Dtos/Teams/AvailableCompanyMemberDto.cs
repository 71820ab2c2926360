/*
 * A company membership id paired with a full name.
 */
namespace Portable.Dtos.Teams;

public class AvailableCompanyMemberDto
{
    public long CompanyMembershipId { get; set; }
    public string FullName { get; set; }
}
