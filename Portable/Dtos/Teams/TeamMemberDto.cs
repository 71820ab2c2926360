/*
 * A team membership with the member's contact details, profile image, team and company names,
 * membership status, role flags and an optional call sequence. UserId is nullable while
 * TeamMembershipId is not, so a membership can be described without a user id. CallSequence reads
 * as null when it is not set.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;

namespace Portable.Dtos.Teams;

public class TeamMemberDto
{
    public long TeamMembershipId { get; set; }
    public long? UserId { get; set; }
    public string FullName { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public ImageDto ProfileImage { get; set; }
    public string TeamName { get; set; }
    public string CompanyName { get; set; }
    public CompanyMembershipStatus CompanyMembershipStatus { get; set; }
    public bool IsCompanyAdmin { get; set; }
    public bool IsTeamLeader { get; set; }
    public bool IsPropertyAdmin { get; set; }
    public bool IsCheckInNotificationsDisabled { get; set; }
    public int? CallSequence { get; set; }
}
