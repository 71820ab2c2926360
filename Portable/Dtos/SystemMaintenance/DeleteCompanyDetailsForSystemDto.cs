/*
 * Shows a company before deletion: id, name, billing id, whether it can be deleted, and counts of
 * members, properties, visitors and teams.
 */
namespace Portable.Dtos.SystemMaintenance;

public class DeleteCompanyDetailsForSystemDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string ChargeBeeId { get; set; }
    public bool CanDelete { get; set; }
    public int NumMembers { get; set; }
    public int NumProperties { get; set; }
    public int NumPropertyVisitors { get; set; }
    public int NumTeams { get; set; }
}
