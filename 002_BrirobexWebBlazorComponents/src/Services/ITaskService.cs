/*
 * Task management calls: paginated listing by filter, filter options, assignee lists, status and
 * detail updates, creation, shared and full task reads, subtask unlinking and deletion. It also
 * holds a task filter and a feature check.
 */
using BriroBex.Portable.Common.Enums.Tasks;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Portable.Dtos.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ITaskService
    {
        Task<PaginatedTasksSummaryDto> GetTasks(TasksFilterDto filterDto);
        Task<TaskFilterOptionsDto> GetTasksFilterOptions();
        Task<IEnumerable<UserProfileModel>> GetAvailableTaskAssignees(long taskId);
        Task<IEnumerable<UserProfileModel>> GetAvailableAssigneesForNewTask();
        Task<TaskModel> UpdateTaskStatus(long taskId, TaskStatus newStatus);
        Task<TaskModel> UpdateTask(long taskId, IEditableTask updateDetails);
        Task<TaskModel> CreateTask(ICreatableTask task);
        Task<SharedTaskModel> GetSharedTask(long taskId, string authCode);
        Task<TaskModel> GetTask(long taskId);
        Task<bool> UnlinkSubtask(long taskId, long subtaskId);
        Task<bool> DeleteTask(long taskId);

        /// <summary>
        /// GetTasksFilter and ResetTasksFilter are synchronous, unlike every other member.
        /// </summary>
        TasksFilterModel GetTasksFilter();
        void ResetTasksFilter();

        Task<bool> IsTasksFeatureEnabled();
    }
}
