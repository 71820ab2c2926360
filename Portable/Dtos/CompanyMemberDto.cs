/*
 * A company member keyed by membership id, with email, full name and profile image.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos;

public class CompanyMemberDto
{
    public long MembershipId { get; set; }
    public string Email { get; set; }
    public string FullName { get; set; }
    public ImageDto ProfileImage { get; set; }
}
