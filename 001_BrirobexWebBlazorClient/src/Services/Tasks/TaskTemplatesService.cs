/*
 * Client-side service that sends task template create, list, read, update and delete calls as HTTP
 * requests to routes built by ApiRoutes.TaskTemplates. Each method except delete awaits the
 * IHttpService call, passes the response to IErrorService.HandleAnyErrors, and then returns the
 * response's Content. DeleteTaskTemplate returns the Task<bool> from IHttpService.Delete directly,
 * without awaiting it or passing anything to the error service.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Tasks;

public class TaskTemplatesService : Components.Services.Tasks.ITaskTemplatesService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public TaskTemplatesService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<TaskTemplateDto> CreateTaskTemplate(TaskTemplateDto dto)
    {
        var response = await _httpService.Post<TaskTemplateDto>(ApiRoutes.TaskTemplates.CreateTaskTemplate(), dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<TaskTemplateDto>> GetTaskTemplates()
    {
        var response = await _httpService.Get<List<TaskTemplateDto>>(ApiRoutes.TaskTemplates.GetTaskTemplates());
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// The update goes out as a POST to the route for that template id, with the whole dto as the
    /// request body.
    /// </summary>
    public async Task<TaskTemplateDto> UpdateTaskTemplate(long taskTemplateId, TaskTemplateDto dto)
    {
        var response = await _httpService.Post<TaskTemplateDto>(ApiRoutes.TaskTemplates.UpdateTaskTemplate(taskTemplateId), dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<TaskTemplateDto> GetTaskTemplate(long taskTemplateId)
    {
        var response = await _httpService.Get<TaskTemplateDto>(ApiRoutes.TaskTemplates.GetTaskTemplate(taskTemplateId));
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public Task<bool> DeleteTaskTemplate(long taskTemplateId)
    {
        return _httpService.Delete(ApiRoutes.TaskTemplates.DeleteTaskTemplate(taskTemplateId));
    }
}
