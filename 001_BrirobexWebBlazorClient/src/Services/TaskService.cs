/*
 * Client-side wrapper over the tasks HTTP API. Each method builds a route from ApiRoutes.Tasks,
 * calls the shared HTTP service, hands the response to the error service and maps the DTOs to
 * models. Most operations first ask IsTasksFeatureEnabled, which reads the logged-in user from the
 * user service; when the company flag is off they return an empty or default value and make no
 * request. GetTasks, GetSharedTask and UnlinkSubtask skip that check. The service also holds one
 * filter model that callers read and reset in place.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums.Tasks;
using Portable.Dtos;
using Portable.Dtos.Tasks;
using Portable.Dtos.User;
using Serilog;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Client.Services
{
    public class TaskService : ITaskService
    {
        private readonly IHttpService _httpService;
        private readonly IErrorService _errorService;
        private readonly IUserService _userService;

        /// <summary>
        /// One filter instance lives as long as this service. GetTasksFilter hands out this same
        /// object and ResetTasksFilter clears it in place, so references held by callers stay
        /// current.
        /// </summary>
        private TasksFilterModel Filter { get; set; } = new TasksFilterModel();

        public TaskService(
            IHttpService httpService,
            IErrorService errorService,
            IUserService userService)
        {
            _httpService = httpService;
            _errorService = errorService;
            _userService = userService;
        }

        public async Task<PaginatedTasksSummaryDto> GetTasks(TasksFilterDto? filterDto)
        {
            // A null filter is replaced by a default-constructed one, so the POST always sends a
            // body.
            filterDto ??= new TasksFilterDto();

            var dtoResponse = await _httpService.Post<PaginatedTasksSummaryDto>(ApiRoutes.Tasks.SearchTasks(), filterDto);
            _errorService.HandleAnyErrors(dtoResponse);

            return dtoResponse.Content;
        }

        public async Task<TaskFilterOptionsDto> GetTasksFilterOptions()
        {
            // When the feature is off, no request is made and an empty options object is returned
            // rather than null.
            if (!await IsTasksFeatureEnabled())
            {
                return new TaskFilterOptionsDto();
            }

            var response = await _httpService.Get<TaskFilterOptionsDto>(ApiRoutes.Tasks.GetFilterOptions(), true);
            _errorService.HandleAnyErrors(response);

            return response.Content;
        }

        public async Task<IEnumerable<UserProfileModel>> GetAvailableTaskAssignees(long taskId)
        {
            if (!await IsTasksFeatureEnabled())
            {
                return new List<UserProfileModel>();
            }

            var response = await _httpService.Get<List<UserProfileDto>>(ApiRoutes.Tasks.AvailableAssigneesForTask(taskId), true);
            _errorService.HandleAnyErrors(response);

            // Select is lazy: the DTO-to-model mapping runs when the caller enumerates the result,
            // and again on every enumeration.
            return response.Content.Select(u => u.ToModel());
        }

        public async Task<IEnumerable<UserProfileModel>> GetAvailableAssigneesForNewTask()
        {
            if (!await IsTasksFeatureEnabled())
            {
                return new List<UserProfileModel>();
            }

            var response = await _httpService.Get<List<UserProfileDto>>(ApiRoutes.Tasks.AvailableAssignees(), true);
            _errorService.HandleAnyErrors(response);

            return response.Content.Select(u => u.ToModel());
        }

        public async Task<TaskModel> UpdateTaskStatus(long taskId, TaskStatus newStatus)
        {
            if (!await IsTasksFeatureEnabled())
            {
                // When the feature is off, mutating and single-task calls log a warning and return
                // a new, empty TaskModel. Callers get a non-null object that carries no server
                // data.
                Log.Logger.Warning($"User tried to {nameof(UpdateTaskStatus)} when TasksOnWeb feature was not enabled");
                return new TaskModel();
            }

            // The enum value itself is the request body; the server returns the updated task,
            // which is mapped to a model.
            var response = await _httpService.Post<TaskDto>(ApiRoutes.Tasks.UpdateTaskStatus(taskId), newStatus);
            _errorService.HandleAnyErrors(response);

            return response.Content.ToModel();
        }

        public async Task<TaskModel> UpdateTask(long taskId, IEditableTask updateDetails)
        {
            if (!await IsTasksFeatureEnabled())
            {
                Log.Logger.Warning($"User tried to {nameof(UpdateTask)} when TasksOnWeb feature was not enabled");
                return new TaskModel();
            }
            // Conversion to the update DTO is awaited before the POST, so the request is only sent
            // once that DTO is built.
            var dtoWithAdditionalData = await updateDetails.ToUpdateDto();

            var response = await _httpService.Post<TaskDto>(ApiRoutes.Tasks.UpdateTask(taskId), dtoWithAdditionalData);
            _errorService.HandleAnyErrors(response);

            return response.Content.ToModel();
        }

        public async Task<TaskModel> CreateTask(ICreatableTask task)
        {
            if (!await IsTasksFeatureEnabled())
            {
                Log.Logger.Warning($"User tried to {nameof(CreateTask)} when TasksOnWeb feature was not enabled");
                return new TaskModel();
            }
            var dtoWithAdditionalData = await task.ToCreateDto();

            var response = await _httpService.Post<TaskDto>(ApiRoutes.Tasks.CreateTask(), dtoWithAdditionalData);
            _errorService.HandleAnyErrors(response);

            return response.Content.ToModel();
        }

        public async Task<SharedTaskModel> GetSharedTask(long taskId, string authCode)
        {
            var response = await _httpService.Get<SharedTaskDto>(ApiRoutes.Tasks.GetSharedTask(taskId, authCode), true);
            // Any error code makes this return null without passing the response to the error
            // service, so callers must handle a null model rather than an error report.
            if (response.ErrorCodes.Any())
            {
                return null; // Not currently logged-in with user that has this task shared via email.
            }

            return response.Content.ToSharedTaskModel();
        }

        public async Task<TaskModel> GetTask(long taskId)
        {
            if (!await IsTasksFeatureEnabled())
            {
                Log.Logger.Warning($"User tried to {nameof(GetTask)} when TasksOnWeb feature was not enabled");
                return new TaskModel();
            }

            var response = await _httpService.Get<TaskDto>(ApiRoutes.Tasks.GetTask(taskId), true);
            _errorService.HandleAnyErrors(response);

            return response.Content.ToModel();
        }

        public async Task<bool> UnlinkSubtask(long taskId, long subtaskId)
        {
            // Unlike DeleteTask, this has no feature check; the boolean comes straight from the
            // HTTP service's Delete.
            return await _httpService.Delete(ApiRoutes.Tasks.UnlinkSubtask(taskId, subtaskId));
        }

        public async Task<bool> DeleteTask(long taskId)
        {
            if (!await IsTasksFeatureEnabled())
            {
                Log.Logger.Warning($"User tried to {nameof(DeleteTask)} when TasksOnWeb feature was not enabled");
                // Returns false without sending a request when the feature is off.
                return false;
            }

            return await _httpService.Delete(ApiRoutes.Tasks.DeleteTask(taskId));
        }

        public TasksFilterModel GetTasksFilter()
        {
            return Filter;
        }

        public void ResetTasksFilter()
        {
            Filter.Reset();
        }

        public async Task<bool> IsTasksFeatureEnabled()
        {
            var activeUser = await _userService.GetLoggedInUserAsync();

            // With UserService behind the interface the logged-in user is cached, so repeated
            // checks normally cost no extra request after the first fetch.
            return activeUser.ActiveCompanyHasTasksOnWebEnabled;
        }
    }
}
