using System.Collections.Generic;

namespace Portable.Dtos.CompanyDashboard;

/// <summary>
/// Stats that the client already computed, sent back so the back end can make a file of them.
/// </summary>
public class StatsDownloadDto<T>
{
    public List<T> Stats { get; set; } = new();
}
