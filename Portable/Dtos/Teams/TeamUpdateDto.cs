/*
 * A new name and subscription level for a team, with three lists of team membership ids for
 * leaders, property admins and check-in notifications.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos.Teams;

public class TeamUpdateDto
{
    public string Name { get; set; }
    public TeamSubscriptionLevel SubscriptionLevel { get; set; }
    public List<long> LeaderTeamMembershipIds { get; set; }
    public List<long> PropertyAdminTeamMembershipIds { get; set; }
    public List<long> CheckInNotificationsEnabledMembershipIds { get; set; }
}
