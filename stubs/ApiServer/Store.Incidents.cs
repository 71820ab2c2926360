// Stand-in back end: incidents reported against a property or a company.
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Incidents;

namespace ApiServer;

public partial class Store
{
    public List<IncidentRecord> Incidents { get; } = new();

    /// <summary>The property's incidents that nobody has opened yet.</summary>
    public int NewIncidentCount(long propertyId) => Incidents.Count(i => i.PropertyId == propertyId && i.IsNew && !i.Incident.IsArchived);

    /// <summary>The company's incidents not archived: its own (with no property) and those of its properties, wherever reported.</summary>
    public IEnumerable<IncidentRecord> CompanyIncidents(long companyId)
    {
        var propertyIds = CompanyProperties(companyId).Select(p => p.Id).ToHashSet();
        return Incidents.Where(i => !i.Incident.IsArchived && (i.PropertyId == null ? i.CompanyId == companyId : propertyIds.Contains(i.PropertyId.Value)));
    }
}

public class IncidentRecord
{
    public long Id { get; set; }
    public long? PropertyId { get; set; }
    public long CompanyId { get; set; }
    public bool IsNew { get; set; } = true;
    /// <summary>The incident as the client last saved it, answered as it is.</summary>
    public IncidentDto Incident { get; set; }
}
