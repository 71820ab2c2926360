/*
 * Declares create, list, read, update and delete for task templates. None of these calls take a
 * company or user id, and create and update exchange the same TaskTemplateDto.
 */
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Tasks;

public interface ITaskTemplatesService
{
    Task<TaskTemplateDto> CreateTaskTemplate(TaskTemplateDto dto);
    Task<List<TaskTemplateDto>> GetTaskTemplates();
    Task<TaskTemplateDto> UpdateTaskTemplate(long taskTemplateId, TaskTemplateDto dto);
    Task<TaskTemplateDto> GetTaskTemplate(long taskTemplateId);
    Task<bool> DeleteTaskTemplate(long taskTemplateId);
}
