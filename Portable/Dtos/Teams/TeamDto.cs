/*
 * A team with an image URL, subscription level, TeamMemberDto members and PropertyCardDto
 * properties; unlike TeamCreateDto, it holds the image as a URL, not as bytes.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums;
using Portable.Dtos.Properties;

namespace Portable.Dtos.Teams;

public class TeamDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public TeamSubscriptionLevel SubscriptionLevel { get; set; }
    public List<TeamMemberDto> Members { get; set; }
    public List<PropertyCardDto> AssignedProperties { get; set; }
}
