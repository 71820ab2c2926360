using System.Collections.Generic;

namespace Portable.Dtos.CompanyDashboard;

/// <summary>
/// One card of dashboard figures, each figure under its display name.
/// </summary>
public class MetricGroupDto
{
    public Dictionary<string, NumericValueDto> Metrics { get; set; } = new();

    public IEnumerable<KeyValuePair<string, NumericValueDto>> GetMetricPairs() => Metrics;
}
