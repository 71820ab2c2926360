/*
 * Reverses LinkedTasksDtoExtensions.ToModel by copying the same four fields back into a DTO for
 * incident create and update requests. There is no null check, so the model must not be null.
 */
using Brirobex.WebBlazor.Components.Models.Incidents;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class LinkedTasksModelExtensions
{
    public static LinkedTaskDto ToDto(this LinkedTaskModel model)
    {
        return new LinkedTaskDto
        {
            TaskId = model.TaskId,
            Name = model.Name,
            TaskStatus = model.TaskStatus,
            HasEditPermission = model.HasEditPermission
        };
    }
}
