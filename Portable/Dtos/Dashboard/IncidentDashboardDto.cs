/*
 * New and total incident counts. PropertyId is nullable, so it can name no property.
 */
namespace Portable.Dtos.Dashboard;

public class IncidentDashboardDto
{
    public long? PropertyId { get; set; }
    public int NewIncidents { get; set; }
    public int TotalIncidents { get; set; }
}
