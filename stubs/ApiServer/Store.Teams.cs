// Stand-in back end: a company's teams and who is in them (by company membership).
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;

namespace ApiServer;

public partial class Store
{
    public List<TeamRecord> Teams { get; } = new();
    /// <summary>Each company's automatic check-out at the expected departure time, shown on the teams page.</summary>
    public Dictionary<long, Portable.Dtos.Companies.GetAutoCheckoutWithEtdConfigDto> AutoCheckoutConfigs { get; } = new();

    public TeamRecord FindTeam(long id) => Teams.FirstOrDefault(t => t.Id == id && FindCompany(t.CompanyId) != null);
}

public class TeamRecord
{
    public long Id { get; set; }
    public long CompanyId { get; set; }
    public string Name { get; set; }
    public TeamSubscriptionLevel SubscriptionLevel { get; set; }
    public List<TeamMembershipRecord> Members { get; } = new();
    /// <summary>Ids of the properties the team is assigned to (properties are another area's records).</summary>
    public List<long> PropertyIds { get; } = new();
}

public class TeamMembershipRecord
{
    public long Id { get; set; }
    public long CompanyMembershipId { get; set; }
    public bool IsTeamLeader { get; set; }
    public bool IsPropertyAdmin { get; set; }
    public bool IsCheckInNotificationsEnabled { get; set; } = true;
    public int? CallSequence { get; set; }
}
