/*
 * Describes a task linked to an incident, as a record whose hash is built from a chosen subset of
 * its properties.
 */
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Models.Incidents;

public record LinkedTaskModel
{
    public long TaskId { get; init; }
    public string? Name { get; init; }
    public TaskStatus TaskStatus { get; set; }
    public bool HasEditPermission { get; init; }
    public bool IsNew { get; init; }

    /// <summary>
    /// The settable TaskStatus is left out, so changing it does not change the hash.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(TaskId, Name, HasEditPermission, IsNew);
    }
}
