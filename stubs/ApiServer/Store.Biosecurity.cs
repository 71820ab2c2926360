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
    /// <summary>The invites an OSI company emailed to property contacts.</summary>
    public List<OsiInviteRecord> OsiInvites { get; } = new();
    /// <summary>How many of each OSI company's uploaded movements (system maintenance) are taken into Movements.</summary>
    public Dictionary<long, int> ImportedUploadCounts { get; } = new();

    public IEnumerable<CompanyRecord> OsiCompanies() => Companies.Where(c => c.IsOsiCompany && !c.IsDeleted);

    /// <summary>
    /// The OSI companies a company can share with: those monitoring one of its properties, those that suggested a
    /// property to one of its members, and those it opted in to or out of.
    /// </summary>
    public List<long> MonitoringCompanyIds(long sharingCompanyId)
    {
        var properties = CompanyProperties(sharingCompanyId).Select(p => p.Id).ToHashSet();
        var emails = Memberships.Where(m => m.CompanyId == sharingCompanyId && m.Status == BriroBex.Portable.Common.Enums.CompanyMembershipStatus.Active)
            .Select(m => FindUser(m.UserId)?.Email?.ToLowerInvariant()).Where(e => e != null).ToHashSet();
        return OsiCompanies().Where(c => c.Id != sharingCompanyId && (
                (OsiMonitoredPropertyIds.TryGetValue(c.Id, out var monitored) && monitored.Overlaps(properties)) ||
                SuggestedProperties.Any(p => p.SuggestingCompanyId == c.Id && emails.Contains(p.Email?.Trim().ToLowerInvariant() ?? "")) ||
                MonitorOpts.Any(o => o.SharingCompanyId == sharingCompanyId && o.MonitoringCompanyId == c.Id)))
            .Select(c => c.Id).ToList();
    }

    /// <summary>Takes the movements uploaded for the OSI company since the last call into Movements.</summary>
    public void ImportUploadedMovements(long osiCompanyId)
    {
        var uploaded = OsiUploadedMovements.GetValueOrDefault(osiCompanyId) ?? new List<MovementUploadDto>();
        for (var i = ImportedUploadCounts.GetValueOrDefault(osiCompanyId); i < uploaded.Count; i++)
        {
            var row = uploaded[i];
            Movements.Add(new MovementRecord
            {
                Id = NextId(), MonitoringCompanyId = osiCompanyId, ReportedByUserId = row.UserId ?? 0, MovementDateUtc = row.OccuredUtc, Type = row.MovementType,
                Movement = new ReportedMovementDto
                {
                    MonitoringCompanyId = osiCompanyId, SourcePropertyId = row.SourcePropertyId, SourcePropertyIndustryId = row.SourcePropertyIndustryId,
                    DestinationPropertyId = row.DestinationPropertyId, DestinationPropertyIndustryId = row.DestinationPropertyIndustryId,
                    CreatedUtc = row.OccuredUtc, Tags = row.Tags
                }
            });
        }
        ImportedUploadCounts[osiCompanyId] = uploaded.Count;
    }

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
    public BriroBex.Portable.Common.Enums.OsiConnectionType Type { get; set; } = BriroBex.Portable.Common.Enums.OsiConnectionType.RecordedMovement;
}

public class OsiInviteRecord
{
    public long OsiCompanyId { get; set; }
    public string Email { get; set; }
    public DateTime SentUtc { get; set; }
}
