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
