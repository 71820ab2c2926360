// Stand-in back end: tasks (search, filter options, assignees, create, read, change, status, delete, a task shared
// by link) and task templates. A user sees the tasks they created or are assigned to, and the tasks of their
// companies that are not private. Images and files sent with a task are not kept.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using Portable.Dtos.Tasks;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace ApiServer.Endpoints;

public static class TasksEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/" + ApiRoutes.Tasks.SearchTasks(), async (HttpContext context) =>
        {
            var filter = await Api.Body<TasksFilterDto>(context.Request) ?? new TasksFilterDto();
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<PaginatedTasksSummaryDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var tasks = Search(Visible(store, user).Select(t => t.Task), filter, DateTime.UtcNow).ToList();
                var page = tasks.Skip(filter.Skip).Take(filter.Take ?? int.MaxValue)
                    .Select(t => new TaskSummaryDto
                    {
                        Id = t.Id, Title = t.Title, Status = t.Status, DueDateUtc = t.DueDateUtc, Property = t.Property,
                        Assignees = t.Assignees, IsRecurring = t.RecurringSchedule != null, CanDelete = t.CanDelete
                    }).ToList();
                return Api.Ok(new PaginatedTasksSummaryDto { Items = page, Total = tasks.Count });
            }
        });

        app.MapGet("api/" + ApiRoutes.Tasks.GetFilterOptions(), (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<TaskFilterOptionsDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var tasks = Visible(store, user).Select(t => t.Task).ToList();
                return Api.Ok(new TaskFilterOptionsDto
                {
                    Properties = tasks.Where(t => t.Property != null).GroupBy(t => t.Property.Id).Select(g => g.First().Property).ToList(),
                    Assignees = tasks.SelectMany(t => t.Assignees).GroupBy(a => a.UserId).Select(g => g.First()).ToList(),
                    Creators = tasks.Select(t => t.Creator).GroupBy(a => a.UserId).Select(g => g.First()).ToList(),
                    OwningCompanies = tasks.Where(t => t.CompanyId != null).GroupBy(t => t.CompanyId)
                        .Select(g => new CompanyNameDto { Id = g.Key.Value, Name = g.First().CompanyName }).ToList(),
                });
            }
        });

        app.MapGet("api/" + ApiRoutes.Tasks.AvailableAssignees(), (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return user == null
                    ? Api.Fail<List<Portable.Dtos.User.UserProfileDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized)
                    : Api.Ok(Assignable(store, user, user.ActiveCompanyId));
            }
        });

        app.MapGet("api/tasks/{taskId:long}/available-assignees", (HttpContext context, long taskId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                if (user == null || task == null || !CanSee(store, user, task))
                {
                    return Api.NotFound<List<Portable.Dtos.User.UserProfileDto>>();
                }
                return Api.Ok(Assignable(store, user, task.Task.CompanyId));
            }
        });

        app.MapPost("api/" + ApiRoutes.Tasks.CreateTask(), async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<TaskCreateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<TaskDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                if (string.IsNullOrWhiteSpace(dto?.Title))
                {
                    return Api.BadRequest<TaskDto>(ErrorCode.Unknown);
                }
                var companyId = dto.CompanyId ?? user.ActiveCompanyId;
                if (companyId != null && !store.IsMember(user.Id, companyId.Value))
                {
                    return Api.Fail<TaskDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var task = new TaskDto
                {
                    Id = store.NextId(),
                    Creator = store.Profile(user.Id),
                    CompanyId = companyId,
                    CompanyName = store.FindCompany(companyId)?.Name,
                    CreatedUtc = DateTime.UtcNow,
                    TemplateId = dto.TemplateId,
                    TemplateName = store.TaskTemplates.FirstOrDefault(t => t.Id == dto.TemplateId)?.Name,
                    HasColorField = dto.HasColorField,
                    HasLocationField = dto.HasLocationField,
                    HasPropertyField = dto.HasPropertyField,
                    HasDueDateField = dto.HasDueDateField,
                    HasVisibilityField = dto.HasVisibilityField,
                    Location = dto.Location?.Coordinates is GeoJSON.Net.Geometry.Position p ? new LocationDto(p.Latitude, p.Longitude) : null,
                };
                Apply(store, task, dto.Title, dto.Description, dto.PropertyId, dto.Visibility, dto.Status, dto.AssigneeIds, dto.DueDateUtc,
                    dto.Color, dto.Checklists, dto.FollowUpActions, dto.RecurringSchedule);
                var record = new TaskRecord { Task = task, CreatorId = user.Id, AuthCode = AuthEndpoints.NewToken() };
                store.Tasks.Add(record);
                foreach (var assignee in task.Assignees)
                {
                    log.LogInformation("Task shared with {Email}: {Link}", assignee.Email,
                        $"{context.Request.Scheme}://{context.Request.Host}/sharedtask/{task.Id}/{record.AuthCode}");
                }
                return Api.Ok(View(store, user, record));
            }
        });

        app.MapGet("api/tasks/{taskId:long}", (HttpContext context, long taskId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                return user == null || task == null || !CanSee(store, user, task) ? Api.NotFound<TaskDto>() : Api.Ok(View(store, user, task));
            }
        });

        app.MapPost("api/tasks/{taskId:long}", async (HttpContext context, long taskId) =>
        {
            var dto = await Api.Body<TaskUpdateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                if (user == null || task == null || !CanSee(store, user, task))
                {
                    return Api.NotFound<TaskDto>();
                }
                if (string.IsNullOrWhiteSpace(dto?.Title))
                {
                    return Api.BadRequest<TaskDto>(ErrorCode.Unknown);
                }
                Apply(store, task.Task, dto.Title, dto.Description, dto.PropertyId, dto.Visibility, dto.Status, dto.AssigneeIds, dto.DueDateUtc,
                    dto.Color, dto.Checklists, dto.FollowUpActions, dto.UpdateRecurringSchedule ? dto.RecurringSchedule : task.Task.RecurringSchedule);
                task.Task.Location = dto.Location;
                return Api.Ok(View(store, user, task));
            }
        });

        app.MapPost("api/tasks/{taskId:long}/status", async (HttpContext context, long taskId) =>
        {
            var status = await Api.Body<TaskStatus>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                if (user == null || task == null || !CanSee(store, user, task))
                {
                    return Api.NotFound<TaskDto>();
                }
                task.Task.Status = status;
                return Api.Ok(View(store, user, task));
            }
        });

        app.MapDelete("api/tasks/{taskId:long}", (HttpContext context, long taskId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                if (user == null || task == null || !CanSee(store, user, task))
                {
                    return Api.NotFound<bool>();
                }
                if (!CanDelete(store, user, task))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                store.Tasks.Remove(task);
                foreach (var checklist in store.Tasks.SelectMany(t => t.Task.Checklists))
                {
                    checklist.Subtasks.RemoveAll(s => s.TaskId == taskId);
                }
                return Api.Ok(true);
            }
        });

        app.MapDelete("api/tasks/{taskId:long}/subtasks/{subtaskId:long}", (HttpContext context, long taskId, long subtaskId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var task = store.FindTask(taskId);
                if (user == null || task == null || !CanSee(store, user, task))
                {
                    return Api.NotFound<bool>();
                }
                var removed = task.Task.Checklists.Sum(c => c.Subtasks.RemoveAll(s => s.TaskId == subtaskId));
                return removed == 0 ? Api.NotFound<bool>() : Api.Ok(true);
            }
        });

        app.MapGet("api/tasks/{taskId:long}/shared/{authCode}", (HttpContext context, long taskId, string authCode) =>
        {
            lock (store.Lock)
            {
                var task = store.FindTask(taskId);
                var user = store.FindUser(context.UserId());
                // The link opens the task for the users it was shared with (its assignees) and those who see it anyway.
                if (task == null || user == null || task.AuthCode != authCode ||
                    (!task.Task.Assignees.Any(a => a.UserId == user.Id) && !CanSee(store, user, task)))
                {
                    return Api.NotFound<SharedTaskDto>();
                }
                var t = task.Task;
                return Api.Ok(new SharedTaskDto
                {
                    Id = t.Id, Reporter = t.Creator, Title = t.Title, Description = t.Description, Status = t.Status, Assignees = t.Assignees,
                    Images = t.Images, Property = t.Property, Location = t.Location, DueDateUtc = t.DueDateUtc, CreatedUtc = t.CreatedUtc,
                    Color = t.Color, HasColorField = t.HasColorField, HasLocationField = t.HasLocationField, HasPropertyField = t.HasPropertyField,
                    HasDueDateField = t.HasDueDateField, HasVisibilityField = t.HasVisibilityField, IsVisibilityEditable = false,
                    Checklists = t.Checklists, TemplateId = t.TemplateId
                });
            }
        });

        MapTemplates(app, store);
    }

    private static void MapTemplates(WebApplication app, Store store)
    {
        app.MapGet("api/" + ApiRoutes.TaskTemplates.GetTaskTemplates(), (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return user == null
                    ? Api.Fail<List<TaskTemplateDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized)
                    : Api.Ok(store.TaskTemplates.Where(t => CanSee(store, user, t)).OrderBy(t => t.Name).ToList());
            }
        });

        app.MapGet("api/task-templates/{id:long}", (HttpContext context, long id) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var template = store.TaskTemplates.FirstOrDefault(t => t.Id == id);
                return user == null || template == null || !CanSee(store, user, template) ? Api.NotFound<TaskTemplateDto>() : Api.Ok(template);
            }
        });

        app.MapPost("api/" + ApiRoutes.TaskTemplates.CreateTaskTemplate(), async (HttpContext context) =>
        {
            var dto = await Api.Body<TaskTemplateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<TaskTemplateDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<TaskTemplateDto>(ErrorCode.Unknown);
                }
                dto.Id = store.NextId();
                dto.CreatorId = user.Id;
                dto.CompanyId ??= user.ActiveCompanyId;
                dto.CompanyName = store.FindCompany(dto.CompanyId)?.Name;
                dto.Checklists ??= new();
                store.TaskTemplates.Add(dto);
                return Api.Ok(dto);
            }
        });

        app.MapPost("api/task-templates/{id:long}", async (HttpContext context, long id) =>
        {
            var dto = await Api.Body<TaskTemplateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var index = store.TaskTemplates.FindIndex(t => t.Id == id);
                if (user == null || index < 0 || !CanSee(store, user, store.TaskTemplates[index]))
                {
                    return Api.NotFound<TaskTemplateDto>();
                }
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<TaskTemplateDto>(ErrorCode.Unknown);
                }
                var old = store.TaskTemplates[index];
                dto.Id = id;
                dto.CreatorId = old.CreatorId;
                dto.CompanyId = old.CompanyId;
                dto.CompanyName = old.CompanyName;
                dto.Checklists ??= new();
                store.TaskTemplates[index] = dto;
                return Api.Ok(dto);
            }
        });

        app.MapDelete("api/task-templates/{id:long}", (HttpContext context, long id) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var template = store.TaskTemplates.FirstOrDefault(t => t.Id == id);
                if (user == null || template == null || !CanSee(store, user, template))
                {
                    return Api.NotFound<bool>();
                }
                store.TaskTemplates.Remove(template);
                return Api.Ok(true);
            }
        });
    }

    /// <summary>The filter's rules over the given tasks, sorted as asked (by creation, newest first, when no sort is set).</summary>
    public static IEnumerable<TaskDto> Search(IEnumerable<TaskDto> tasks, TasksFilterDto f, DateTime nowUtc)
    {
        var today = nowUtc.Date;
        if (!string.IsNullOrWhiteSpace(f.SearchText))
        {
            var text = f.SearchText.Trim();
            tasks = tasks.Where(t => Contains(t.Title, text) || Contains(t.Description, text));
        }
        if (f.PropertyIds?.Count > 0) tasks = tasks.Where(t => t.Property != null && f.PropertyIds.Contains(t.Property.Id));
        if (f.AssigneeIds?.Count > 0) tasks = tasks.Where(t => t.Assignees.Any(a => f.AssigneeIds.Contains(a.UserId)));
        if (f.CreatorIds?.Count > 0) tasks = tasks.Where(t => f.CreatorIds.Contains(t.Creator.UserId));
        if (f.OwningCompanyIds?.Count > 0) tasks = tasks.Where(t => t.CompanyId != null && f.OwningCompanyIds.Contains(t.CompanyId.Value));
        if (f.Statuses?.Count > 0) tasks = tasks.Where(t => f.Statuses.Contains(t.Status));
        if (f.Visibilities?.Count > 0) tasks = tasks.Where(t => f.Visibilities.Contains(t.Visibility));
        tasks = f.DueDate switch
        {
            TasksDueDateFilter.Overdue => tasks.Where(t => t.DueDateUtc < nowUtc && t.Status != TaskStatus.Complete && t.Status != TaskStatus.Completed),
            TasksDueDateFilter.Today => tasks.Where(t => t.DueDateUtc?.Date == today),
            TasksDueDateFilter.Tomorrow => tasks.Where(t => t.DueDateUtc?.Date == today.AddDays(1)),
            TasksDueDateFilter.Week => tasks.Where(t => t.DueDateUtc >= today && t.DueDateUtc < today.AddDays(7)),
            TasksDueDateFilter.Month => tasks.Where(t => t.DueDateUtc >= today && t.DueDateUtc < today.AddMonths(1)),
            _ => tasks
        };
        if (f.DueAfterUtc != null) tasks = tasks.Where(t => t.DueDateUtc >= f.DueAfterUtc);
        if (f.DueBeforeUtc != null) tasks = tasks.Where(t => t.DueDateUtc <= f.DueBeforeUtc);
        if (f.CreatedAfterUtc != null) tasks = tasks.Where(t => t.CreatedUtc >= f.CreatedAfterUtc);
        if (f.CreatedBeforeUtc != null) tasks = tasks.Where(t => t.CreatedUtc <= f.CreatedBeforeUtc);

        if (f.SortDto == null)
        {
            return tasks.OrderByDescending(t => t.CreatedUtc);
        }
        Func<TaskDto, object> key = f.SortDto.Column switch
        {
            TasksSortColumn.Status => t => t.Status,
            TasksSortColumn.DueDate => t => t.DueDateUtc ?? DateTime.MaxValue,
            TasksSortColumn.Property => t => t.Property?.Name ?? "",
            _ => t => t.Title ?? ""
        };
        var sorted = f.SortDto.Descending ? tasks.OrderByDescending(key) : tasks.OrderBy(key);
        return f.ThenByTitle ? sorted.ThenBy(t => t.Title) : sorted;
    }

    private static bool Contains(string value, string text) => value?.Contains(text, StringComparison.OrdinalIgnoreCase) == true;

    internal static IEnumerable<TaskRecord> Visible(Store store, UserRecord user) => store.Tasks.Where(t => CanSee(store, user, t));

    private static bool CanSee(Store store, UserRecord user, TaskRecord task) =>
        task.CreatorId == user.Id || task.Task.Assignees.Any(a => a.UserId == user.Id) ||
        (task.Task.Visibility != TaskVisibility.Private && task.Task.CompanyId != null && store.IsMember(user.Id, task.Task.CompanyId.Value));

    private static bool CanSee(Store store, UserRecord user, TaskTemplateDto template) =>
        template.CreatorId == user.Id || (template.CompanyId != null && store.IsMember(user.Id, template.CompanyId.Value));

    private static bool CanDelete(Store store, UserRecord user, TaskRecord task) =>
        task.CreatorId == user.Id || (task.Task.CompanyId != null && store.IsCompanyAdmin(user.Id, task.Task.CompanyId.Value));

    private static List<Portable.Dtos.User.UserProfileDto> Assignable(Store store, UserRecord user, long? companyId)
    {
        var people = store.MemberProfiles(companyId);
        if (people.All(p => p.UserId != user.Id))
        {
            people.Insert(0, store.Profile(user.Id));
        }
        return people;
    }

    /// <summary>The task as this user sees it, with the lists the client reads never null.</summary>
    private static TaskDto View(Store store, UserRecord user, TaskRecord record)
    {
        var task = record.Task;
        task.CanDelete = CanDelete(store, user, record);
        task.IsVisibilityEditable = record.CreatorId == user.Id;
        foreach (var subtask in task.Checklists.SelectMany(c => c.Subtasks))
        {
            var linked = store.FindTask(subtask.TaskId);
            subtask.Name = linked?.Task.Title ?? subtask.Name;
            subtask.TaskStatus = linked?.Task.Status ?? subtask.TaskStatus;
            subtask.HasEditPermission = linked != null && CanSee(store, user, linked);
        }
        return task;
    }

    private static void Apply(Store store, TaskDto task, string title, string description, long? propertyId, TaskVisibility visibility,
        TaskStatus status, List<long> assigneeIds, DateTime? dueDateUtc, string color, List<ChecklistDto> checklists,
        ChecklistDto followUpActions, TaskRecurringScheduleDto schedule)
    {
        task.Title = title.Trim();
        task.Description = description;
        task.Visibility = visibility;
        task.Status = status == TaskStatus.Undefined ? TaskStatus.ToDo : status;
        task.Assignees = (assigneeIds ?? new()).Distinct().Select(store.Profile).Where(p => p != null).ToList();
        task.DueDateUtc = dueDateUtc;
        task.Color = color;
        // The property's name and address as the property pages answer them (only the id when no stored property has it).
        task.Property = propertyId == null ? null : store.FindProperty(propertyId) is { } property ? PropertyEndpoints.Text(store, property) : new PropertyTextDto { Id = propertyId.Value };
        task.Checklists = (checklists ?? new()).Select(c => Checklist(store, c)).ToList();
        task.FollowUpActions = Checklist(store, followUpActions ?? new ChecklistDto());
        task.RecurringSchedule = schedule;
        task.Images ??= new List<ImageDto>();
        task.Files ??= new List<FileInfoDto>();
        task.LinkedIncidents ??= new List<LinkedIncidentDto>();
    }

    private static ChecklistDto Checklist(Store store, ChecklistDto checklist)
    {
        checklist.Id ??= store.NextId();
        checklist.Checkboxes ??= new();
        checklist.Subtasks ??= new();
        foreach (var checkbox in checklist.Checkboxes)
        {
            checkbox.Id ??= store.NextId();
        }
        return checklist;
    }
}
