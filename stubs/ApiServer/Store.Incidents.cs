// Stand-in back end: incidents recorded against properties.
using System.Collections.Generic;
using System.Linq;

namespace ApiServer;

public partial class Store
{
    public List<IncidentRecord> Incidents { get; } = new();

    /// <summary>The property's incidents that nobody has opened yet.</summary>
    public int NewIncidentCount(long propertyId) => Incidents.Count(i => i.PropertyId == propertyId && i.IsNew);
}

public class IncidentRecord
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public bool IsNew { get; set; }
}
