/*
 * Holds totals of users, farms, companies and company admins for system analytics.
 */
namespace Portable.Dtos.SystemMaintenance;

public class AnalyticsStatsDto
{
    public int TotalNumberOfUsers { get; set; }
    public int TotalNumberOfFarms { get; set; }
    public int TotalNumberOfCompanies { get; set; }
    public int TotalNumberOfCompanyAdmins { get; set; }
}
