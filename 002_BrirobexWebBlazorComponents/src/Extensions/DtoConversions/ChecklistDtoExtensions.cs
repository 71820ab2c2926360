/*
 * Converts checklists in both directions between the server transfer shape and the component
 * model, so a checklist can be loaded, edited and sent back. The checklist conversions hand each
 * checkbox and subtask to the matching overload, which the compiler picks by the element's type.
 * Every field is copied one to one. No method checks for null, so a null argument or a null
 * Checkboxes or Subtasks collection throws.
 */
using Brirobex.WebBlazor.Components.Models.Checklists;
using Portable.Dtos.Tasks;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class ChecklistDtoExtensions
    {
        public static ChecklistModel ToModel(this ChecklistDto dto)
        {
            return new ChecklistModel
            {
                Id = dto.Id,
                Description = dto.Description,
                Checkboxes = dto.Checkboxes.Select((i) => i.ToModel()).ToList(),
                Subtasks = dto.Subtasks.Select(s => s.ToModel()).ToList()
            };
        }

        public static CheckboxModel ToModel(this CheckboxDto dto)
        {
            return new CheckboxModel
            {
                Id = dto.Id,
                Name = dto.Name,
                IsChecked = dto.IsChecked,
                Notes = dto.Notes
            };
        }

        public static SubtaskModel ToModel(this SubtaskDto dto)
        {
            return new SubtaskModel
            {
                TaskId = dto.TaskId,
                Name = dto.Name,
                TaskStatus = dto.TaskStatus,
                HasEditPermission = dto.HasEditPermission
            };
        }

        public static ChecklistDto ToDto(this ChecklistModel model)
        {
            return new ChecklistDto
            {
                Id = model.Id,
                Description = model.Description,
                Checkboxes = model.Checkboxes.Select(m => m.ToDto()).ToList(),
                Subtasks = model.Subtasks.Select(m => m.ToDto()).ToList()
            };
        }

        public static CheckboxDto ToDto(this CheckboxModel model)
        {
            return new CheckboxDto
            {
                Id = model.Id,
                Name = model.Name,
                IsChecked = model.IsChecked,
                Notes = model.Notes
            };
        }

        public static SubtaskDto ToDto(this SubtaskModel model)
        {
            return new SubtaskDto
            {
                TaskId = model.TaskId,
                Name = model.Name,
                TaskStatus = model.TaskStatus,
                HasEditPermission = model.HasEditPermission
            };
        }
    }
}
