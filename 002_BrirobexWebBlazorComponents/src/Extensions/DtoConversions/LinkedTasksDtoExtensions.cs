/*
 * Converts a linked task DTO into its model by copying the task id, name, status and edit
 * permission. IncidentModelExtensions.ToModel calls it for each linked task, and dto must not be
 * null.
 */
using Brirobex.WebBlazor.Components.Models.Incidents;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class LinkedTasksDtoExtensions
{
    public static LinkedTaskModel ToModel(this LinkedTaskDto dto)
    {
        return new LinkedTaskModel
        {
            TaskId = dto.TaskId,
            Name = dto.Name,
            TaskStatus =  dto.TaskStatus,
            HasEditPermission = dto.HasEditPermission,
        };
    }
}
