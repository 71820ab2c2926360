// Stand-in back end: the properties a company has visited. A property counts as visited by a company when one of
// its members checked in there (a visit record of the kiosk or check-in link) and the company neither owns nor
// manages it, or when the company added it itself (a private property of its own, or a known one it named again).
// The company keeps a contact of its own for each, and may remove one from its list until a member visits again.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Users;

namespace ApiServer;

public partial class Store
{
    public List<VisitedPropertyRecord> VisitedPropertyRecords { get; } = new();

    /// <summary>The company's own record of a property it visited, made when first needed.</summary>
    public VisitedPropertyRecord VisitedPropertyRecord(long companyId, long propertyId)
    {
        var record = VisitedPropertyRecords.FirstOrDefault(r => r.CompanyId == companyId && r.PropertyId == propertyId);
        if (record == null)
        {
            record = new VisitedPropertyRecord { CompanyId = companyId, PropertyId = propertyId };
            VisitedPropertyRecords.Add(record);
        }
        return record;
    }

    /// <summary>The properties the company visited, each with its members' last visit there (if any).</summary>
    public IEnumerable<(PropertyRecord Property, VisitRecord LastVisit)> VisitedProperties(long companyId)
    {
        var memberIds = Memberships.Where(m => m.CompanyId == companyId && m.Status == BriroBex.Portable.Common.Enums.CompanyMembershipStatus.Active)
            .Select(m => m.UserId).ToHashSet();
        var lastVisits = Visits.Where(v => memberIds.Contains(v.UserId)).GroupBy(v => v.PropertyId)
            .ToDictionary(g => g.Key, g => g.OrderBy(v => v.CheckInUtc).Last());
        var propertyIds = lastVisits.Keys.Concat(VisitedPropertyRecords.Where(r => r.CompanyId == companyId && r.IsAdded).Select(r => r.PropertyId)).Distinct();
        foreach (var propertyId in propertyIds)
        {
            var property = FindProperty(propertyId);
            if (property == null || property.OwningCompanyId == companyId || property.ManagingCompanyIds.Contains(companyId))
            {
                continue;
            }
            lastVisits.TryGetValue(propertyId, out var lastVisit);
            var record = VisitedPropertyRecords.FirstOrDefault(r => r.CompanyId == companyId && r.PropertyId == propertyId);
            if (record?.RemovedUtc != null && !(lastVisit?.CheckInUtc > record.RemovedUtc))
            {
                continue;
            }
            yield return (property, lastVisit);
        }
    }
}

public class VisitedPropertyRecord
{
    public long CompanyId { get; set; }
    public long PropertyId { get; set; }
    /// <summary>True when the company added the property to its list itself.</summary>
    public bool IsAdded { get; set; }
    /// <summary>For a private property, the contact the company gave when it added it.</summary>
    public ContactDto PropertyContact { get; set; }
    /// <summary>The company's own contact for the property, once it set one.</summary>
    public ContactDto CompanyContact { get; set; }
    /// <summary>When the company removed the property from its list; a later visit brings it back.</summary>
    public DateTime? RemovedUtc { get; set; }
}
