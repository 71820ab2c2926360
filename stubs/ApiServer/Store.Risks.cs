// Stand-in back end: risks recorded against properties.
using System.Collections.Generic;
using System.Linq;

namespace ApiServer;

public partial class Store
{
    public List<RiskRecord> Risks { get; } = new();

    /// <summary>The property's risks that nobody has opened yet.</summary>
    public int NewRiskCount(long propertyId) => Risks.Count(r => r.PropertyId == propertyId && r.IsNew);
}

public class RiskRecord
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public bool IsNew { get; set; }
}
