/*
 * Two flags for one team membership, chosen by TeamMembershipId.
 */
namespace Portable.Dtos.Teams;

public class UpdatePropertyTeamMemberDto
{
    public long TeamMembershipId { get; set; }
    public bool IsPropertyAdmin { get; set; }
    public bool DisableCheckInOutNotifications { get; set; }
}
