// Stand-in back end: the inductions a property's admins give its visitors (the property's visitors tab).
using System;
using System.Collections.Generic;

namespace ApiServer;

public partial class Store
{
    public List<VisitorInductionRecord> VisitorInductions { get; } = new();
}

public class VisitorInductionRecord
{
    public long PropertyId { get; set; }
    public long UserId { get; set; }
    public long InductedByUserId { get; set; }
    public DateTime InductedUtc { get; set; }
}
