/*
 * Unmanaged and newly reported risk counts for one property.
 */
namespace Portable.Dtos.Dashboard;

public class RiskDashboardDto
{
    public long PropertyId { get; set; }
    public int UnManagedRisks { get; set; }
    public int NewReportedRisks { get; set; }
}
