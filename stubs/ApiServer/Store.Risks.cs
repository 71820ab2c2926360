// Stand-in back end: risks recorded against properties.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Risk;
using Portable.Dtos.User;

namespace ApiServer;

public partial class Store
{
    public List<RiskRecord> Risks { get; } = new();

    /// <summary>Risks reported by visitors (from the app or kiosk), waiting to be accepted or dismissed.</summary>
    public List<RiskReportRecord> RiskReports { get; } = new();

    /// <summary>The property's risks that nobody has opened yet.</summary>
    public int NewRiskCount(long propertyId) => Risks.Count(r => r.PropertyId == propertyId && r.IsNew && !r.IsDeleted);
}

public class RiskRecord
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public bool IsNew { get; set; } = true;
    public bool IsDeleted { get; set; }
    /// <summary>The risk as the client last saved it, answered as it is.</summary>
    public RiskDto Risk { get; set; }
}

public class RiskReportRecord
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public DateTime ReportedUtc { get; set; }
    public BasicUserProfileDto DismissedBy { get; set; }
    /// <summary>The report as it is answered.</summary>
    public RiskReportDto Report { get; set; }
}
