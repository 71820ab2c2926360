// Stand-in back end: risks recorded against properties.
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Risk;

namespace ApiServer;

public partial class Store
{
    public List<RiskRecord> Risks { get; } = new();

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
