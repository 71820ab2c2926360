/*
 * Incident count for one incident type, with the type given as text.
 */
namespace Portable.Dtos.CompanyDashboard;

public class IncidentTypeStatDto
{
    public string Type { get; set; }
    public int NumIncidents { get; set; }
}
