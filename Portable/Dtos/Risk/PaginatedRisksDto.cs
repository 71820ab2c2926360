/*
 * Holds a page of risks together with a risk count.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk;

public class PaginatedRisksDto
{
    public List<RiskDto> Risks { get; set; }
    public int RiskCount { get; set; }
}
