/*
 * Converts between task DTOs and the Blazor task models in both directions. Incoming TaskDto and
 * SharedTaskDto objects become models through nested ToModel calls on users, checklists, follow-up
 * actions, linked incidents and files. Outgoing conversion reads an editable or creatable task
 * model and builds an update or create DTO. It awaits image conversion and turns the recurring
 * schedule's local dates into UTC, recording the local time zone id.
 */
using Brirobex.WebBlazor.Components.Models.Tasks;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Portable.Dtos.Images;
using Portable.Dtos.Tasks;
using System;
using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class TaskDtoExtensions
    {
        /// <summary>
        /// Copies every field of the DTO into a full TaskModel, or returns null for a null DTO.
        /// </summary>
        public static TaskModel ToModel(this TaskDto dto)
        {
            if (dto == null)
                return null;

            // Only the DTO itself is null-checked: Assignees, Checklists, LinkedIncidents and
            // Files are enumerated with Select, so a null collection throws. Images is wrapped in
            // the model's own image collection and the recurring schedule in a
            // TaskRecurringScheduleModel. Each file gets the task id plus a route template with
            // two placeholders.
            return new ()
            {
                Id = dto.Id,
                Reporter = dto.Creator.ToModel(),
                Title = dto.Title,
                Description = dto.Description,
                CompanyName = dto.CompanyName,
                Visibility = dto.Visibility,
                Status = dto.Status,
                Assignees = dto.Assignees.Select(u => u.ToModel()).ToList(),
                Images = new(dto.Images),
                Property = dto.Property,
                Location = dto.Location,
                DueDateUtc = dto.DueDateUtc,
                CreatedUtc = dto.CreatedUtc,
                Color = dto.Color,
                HasColorField = dto.HasColorField,
                HasLocationField = dto.HasLocationField,
                HasPropertyField = dto.HasPropertyField,
                HasDueDateField = dto.HasDueDateField,
                HasVisibilityField = dto.HasVisibilityField,
                Checklists = dto.Checklists.Select(c => c.ToModel()).ToList(),
                FollowUpActions = dto.FollowUpActions.ToModel(),
                TemplateId = dto.TemplateId,
                TemplateName = dto.TemplateName,
                IsVisibilityEditable = dto.IsVisibilityEditable,
                CanDelete = dto.CanDelete,
                LinkedIncidents = dto.LinkedIncidents.Select(li => li.ToModel()).ToList(),
                LinkedRiskUrl = dto.LinkedRiskUrl,
                CanAccessLinkedRisk = dto.CanAccessLinkedRisk,
                RecurringSchedule = new TaskRecurringScheduleModel(dto.RecurringSchedule),
                Files = new(dto.Files.Select(f => f.ToModel(dto.Id, "api/tasks/{0}/files/{1}"))),
            };
        }

        /// <summary>
        /// Builds the reduced model for a shared task: the reporter comes from Reporter rather than
        /// Creator, and PropertyLocation is added. Visibility, company name, follow-up actions,
        /// linked incidents and risk, recurring schedule and files stay at the model's defaults.
        /// </summary>
        public static SharedTaskModel ToSharedTaskModel(this SharedTaskDto dto)
        {
            if (dto == null)
                return null;

            return new ()
            {
                Id = dto.Id,
                Reporter = dto.Reporter.ToModel(),
                Title = dto.Title,
                Description = dto.Description,
                Status = dto.Status,
                Assignees = dto.Assignees.Select(u => u.ToModel()).ToList(),
                Images = new(dto.Images),
                Property = dto.Property,
                PropertyLocation = dto.PropertyLocation,
                Location = dto.Location,
                DueDateUtc = dto.DueDateUtc,
                CreatedUtc = dto.CreatedUtc,
                Color = dto.Color,
                HasColorField = dto.HasColorField,
                HasLocationField = dto.HasLocationField,
                HasPropertyField = dto.HasPropertyField,
                HasDueDateField = dto.HasDueDateField,
                HasVisibilityField = dto.HasVisibilityField,
                Checklists = dto.Checklists.Select(c => c.ToModel()).ToList(),
                TemplateId = dto.TemplateId,
                IsVisibilityEditable = dto.IsVisibilityEditable,
            };
        }

        /// <summary>
        /// Sends changes rather than full state. Images go as removed ids, newly added images
        /// (converted asynchronously, hence the await) and reordered images reduced to id and
        /// sequence. Files go as converted additions plus the ids of removed files, skipping
        /// removed files that have no id.
        /// </summary>
        public static async Task<TaskUpdateDto> ToUpdateDto(this IEditableTask model)
        {
            // The recurring schedule is sent only when HasSchedule is set, yet
            // UpdateRecurringSchedule is always true, so a task without a schedule is sent with
            // the flag and a null schedule. Start and end dates go through ToUniversalTime, e.g.
            // 09:00 local at UTC+2 becomes 07:00 UTC. EndUtc stays null unless HasRecurringEnd is
            // set, and TimeZone records the local zone id.
            var taskUpdateDto = new TaskUpdateDto()
            {
                Title = model.Title,
                Description = model.Description,
                Visibility = model.Visibility,
                Status = model.Status,
                AssigneeIds = model.Assignees.Select(u => u.UserId).ToList(),
                ImagesToDelete = model.Images.RemovedImageIds.ToList(),
                ImagesToAdd = await model.Images.AddedImages.ToImageToAddDtoList(),
                ImagesToUpdate = model.Images.ReorderedImages.Select(i => new ImageToUpdateDto()
                {
                    Id = i.Id,
                    Sequence = i.Sequence,
                }).ToList(),
                Location = model.Location,
                DueDateUtc = model.DueDateUtc,
                CreatedUtc = model.CreatedUtc,
                Color = model.Color,
                Checklists = model.Checklists.Select(c => c.ToDto()).ToList(),
                FollowUpActions = model.FollowUpActions.ToDto(),
                PropertyId = model.PropertyId,
                RecurringSchedule = model.RecurringSchedule.HasSchedule
                    ? new ()
                    {
                        Period = model.RecurringSchedule.Period,
                        PeriodMultiplier = model.RecurringSchedule.PeriodMultiplier,
                        DueDatePeriod = model.RecurringSchedule.DueDatePeriod,
                        DueInXDate = model.RecurringSchedule.DueInXDate,
                        StartUtc = model.RecurringSchedule.StartDate.ToUniversalTime(),
                        EndUtc = model.RecurringSchedule.HasRecurringEnd ? model.RecurringSchedule.EndDate?.ToUniversalTime() : null,
                        TimeZone = TimeZoneInfo.Local.Id,
                    }
                    : null,
                UpdateRecurringSchedule = true,
                AddedFiles = model.Files.Added.Select(file => file.ToFileUploadDto()).ToList(), //Convert files from FileModel -> FileUploadDto
                RemovedFileIds = model.Files.Removed.Where(f => f.Id.HasValue).Select(f => f.Id.Value).ToList()
            };

            return taskUpdateDto;
        }
        /// <summary>
        /// Unlike the update path, sends the task's full initial state: template and company ids,
        /// the Has...Field flags, the checkbox it was converted from, and the action type. Images
        /// and files are sent only as additions.
        /// </summary>
        public static async Task<TaskCreateDto> ToCreateDto(this ICreatableTask model)
        {
            // PropertyId is null when no property is chosen. The location becomes a GeoJSON Point
            // built from its latitude and longitude, or null when there is none. The recurring
            // schedule follows the same rules as in ToUpdateDto, but no UpdateRecurringSchedule
            // flag is sent.
            var taskCreateDto = new TaskCreateDto()
            {
                Title = model.Title,
                Description = model.Description,
                Visibility = model.Visibility,
                Status = model.Status,
                AssigneeIds = model.Assignees.Select(u => u.UserId).ToList(),
                PropertyId = model.Property?.Id,
                ImagesToAdd = await model.Images.AddedImages.ToImageToAddDtoList(),
                Location = model.Location == null ? null : new GeoJSON.Net.Geometry.Point(new GeoJSON.Net.Geometry.Position(model.Location.Latitude, model.Location.Longitude)),
                DueDateUtc = model.DueDateUtc,
                Color = model.Color,
                CompanyId = model.CompanyId,
                TemplateId = model.TemplateId,
                HasColorField = model.HasColorField,
                HasLocationField = model.HasLocationField,
                HasPropertyField = model.HasPropertyField,
                HasDueDateField = model.HasDueDateField,
                HasVisibilityField = model.HasVisibilityField,
                Checklists = model.Checklists.Select(c => c.ToDto()).ToList(),
                FollowUpActions = model.FollowUpActions.ToDto(),
                ConvertedCheckboxId = model.ConvertedCheckboxId,
                ActionType = model.ActionType,
                RecurringSchedule = model.RecurringSchedule.HasSchedule
                    ? new ()
                    {
                        Period = model.RecurringSchedule.Period,
                        PeriodMultiplier = model.RecurringSchedule.PeriodMultiplier,
                        DueDatePeriod = model.RecurringSchedule.DueDatePeriod,
                        DueInXDate = model.RecurringSchedule.DueInXDate,
                        StartUtc = model.RecurringSchedule.StartDate.ToUniversalTime(),
                        EndUtc = model.RecurringSchedule.HasRecurringEnd ? model.RecurringSchedule.EndDate?.ToUniversalTime() : null,
                        TimeZone = TimeZoneInfo.Local.Id,
                    }
                    : null,
                AddedFiles = model.Files.Added.Select(fileModel => fileModel.ToFileUploadDto()).ToList(), //Convert files from FileModel -> FileUploadDto
            };

            return taskCreateDto;
        }
    }
}
