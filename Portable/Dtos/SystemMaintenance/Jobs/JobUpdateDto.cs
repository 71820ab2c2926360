/*
 * Gives a job's id, name, high-risk flag and whether it is marked for deletion.
 */
namespace Portable.Dtos.SystemMaintenance.Jobs;

public class JobUpdateDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool IsHighRisk { get; set; }
    public bool IsMarkedForDeletion { get; set; }
}
