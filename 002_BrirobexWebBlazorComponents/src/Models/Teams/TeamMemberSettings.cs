/*
 * Holds one team membership's editable settings, with a value copy and a comparer over the same
 * five fields.
 */
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Models.Teams;

public class TeamMemberSettings
{
    public long TeamMembershipId { get; set; }
    public string? Name { get; set; }
    public bool IsTeamLeader { get; set; }
    public bool IsPropertyAdmin { get; set; }
    public bool CheckInNotificationsEnabled { get; set; }
    /// <summary>
    /// Returns a separate instance carrying all five fields, so the copy can be edited without
    /// changing the original. The copy equals its source under the comparer below until one of them
    /// changes.
    /// </summary>
    public TeamMemberSettings Copy()
    {
        return new TeamMemberSettings
        {
            TeamMembershipId = TeamMembershipId,
            Name = Name,
            IsTeamLeader = IsTeamLeader,
            IsPropertyAdmin = IsPropertyAdmin,
            CheckInNotificationsEnabled = CheckInNotificationsEnabled
        };
    }
}

/// <summary>
/// Compares two settings field by field. Two nulls are equal, and one null against a value is not.
/// Name uses ordinal string equality.
/// </summary>
internal class TeamMemberSettingsEqualityComparer : IEqualityComparer<TeamMemberSettings>
{
    public bool Equals(TeamMemberSettings? x, TeamMemberSettings? y)
    {
        if (x == null && y == null) return true;
        if (x == null || y == null) return false;

        return x.TeamMembershipId == y.TeamMembershipId
               && x.Name == y.Name
               && x.IsTeamLeader == y.IsTeamLeader
               && x.IsPropertyAdmin == y.IsPropertyAdmin
               && x.CheckInNotificationsEnabled == y.CheckInNotificationsEnabled;
    }

    /// <summary>
    /// Hashes the same fields that Equals compares, so equal settings always produce equal hashes.
    /// </summary>
    public int GetHashCode(TeamMemberSettings obj)
    {
        return HashCode.Combine(obj.TeamMembershipId, obj.Name, obj.IsTeamLeader, obj.IsPropertyAdmin, obj.CheckInNotificationsEnabled);
    }
}
