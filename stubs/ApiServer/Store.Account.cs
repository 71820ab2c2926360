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
    /// <summary>The banner shown on every logged-in page until it expires; null when none was set.</summary>
    public StatusBannerMessageDto StatusBanner { get; set; }

    public List<ClaimablePropertyRecord> ClaimableProperties { get; } = new();

    /// <summary>Properties suggested to the owner whose email each carries.</summary>
    public List<SuggestedPropertyDto> SuggestedProperties { get; } = new();
}

public class ClaimablePropertyRecord
{
    public string UserEmail { get; set; }
    public UnclaimedUserPropertyDto Property { get; set; }
    public bool IsClaimed { get; set; }
}
