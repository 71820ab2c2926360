// Stand-in back end: biosecurity (OSI). A company opts in to, or out of, sharing with a monitoring (OSI) company, and
// the movements its people report to that company. An OSI company is a company with IsOsiCompany set.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Monitor;

namespace ApiServer;

public partial class Store
{
    public List<MonitorOptRecord> MonitorOpts { get; } = new();
    public List<MovementRecord> Movements { get; } = new();

    public IEnumerable<CompanyRecord> OsiCompanies() => Companies.Where(c => c.IsOsiCompany && !c.IsDeleted);

    /// <summary>Whether the sharing company has approved sharing with the monitoring company.</summary>
    public bool IsSharingApproved(long sharingCompanyId, long monitoringCompanyId) =>
        MonitorOpts.Any(o => o.SharingCompanyId == sharingCompanyId && o.MonitoringCompanyId == monitoringCompanyId && o.Approved);
}

public class MonitorOptRecord
{
    public long SharingCompanyId { get; set; }
    public long MonitoringCompanyId { get; set; }
    public bool Approved { get; set; }
    public long ChangedByUserId { get; set; }
    public DateTime ChangedUtc { get; set; }
}

public class MovementRecord
{
    public long Id { get; set; }
    public long MonitoringCompanyId { get; set; }
    public long? ReportingCompanyId { get; set; }
    public long ReportedByUserId { get; set; }
    public ReportedMovementDto Movement { get; set; }
    public DateTime MovementDateUtc { get; set; }
    public DateTime? DeletedUtc { get; set; }
    public List<ViewMovementEditHistoryDto> EditHistory { get; set; } = new();
}
