/*
 * Total unmanaged risks plus per-property rows; the list starts null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.CompanyDashboard;

public class UnmanagedRisksDto
{
    public int NumUnmanagedRisks { get; set; }
    public List<UnmanagedRiskStatDto> Stats { get; set; }
}
