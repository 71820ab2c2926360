/*
 * A team with its company, an optional CompanyContactUserId and its members as TeamMemberDto
 * entries.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Teams;

public class PropertyTeamDto
{
    public long TeamId { get; set; }
    public string TeamName { get; set; }
    public long CompanyId { get; set; }
    public string CompanyName { get; set; }
    public long? CompanyContactUserId { get; set; }
    public List<TeamMemberDto> PropertyTeamMembers { get; set; }
}
