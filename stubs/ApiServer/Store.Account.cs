// Stand-in back end: the account area's records: the system status banner, and the properties that wait for a
// user to claim them or that a company suggested to them (shown in the sidebar and the set-up flow).
using System;
using System.Collections.Generic;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.MonitoredProperties;

namespace ApiServer;

public partial class Store
{
    /// <summary>Properties suggested to the owner whose email each carries.</summary>
    public List<SuggestedPropertyDto> SuggestedProperties { get; } = new();
}
