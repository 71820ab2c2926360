/*
 * Maps task templates between DTO and model in both directions, each returning null for null
 * input.
 */
using System.Collections.Immutable;
using System.Linq;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
	public static class TaskTemplateDtoExtensions
	{
		public static TaskTemplateModel ToModel(this TaskTemplateDto templateDto)
		{
			if (templateDto is null)
				return null;

			// Checklist items arrive as plain values and are wrapped one by one in
			// ChecklistTemplateItemModel. The DTO's HasVisibilityField lands in the model's
			// HasIsPublicField.
			var model = new TaskTemplateModel()
			{
				Id = templateDto.Id,
				CreatorId = templateDto.CreatorId,
				CompanyId = templateDto.CompanyId,
				Description = templateDto.Description,
				Name = templateDto.Name,
				Checklists = templateDto.Checklists.Select(c => new ChecklistTemplateModel()
				{
					Id = c.Id,
					Description = c.Description,
					Items = c.Items.Select(i => new ChecklistTemplateItemModel() { Item = i }).ToList(),
				}).ToList(),
				HasColorField = templateDto.HasColorField,
				Color = templateDto.Color,
				HasDueDateField = templateDto.HasDueDateField,
				HasIsPublicField = templateDto.HasVisibilityField,
				HasPropertyField = templateDto.HasPropertyField,
				HasLocationField = templateDto.HasLocationField,
				Visibility = templateDto.Visibility
			};

			return model;
		}

		public static TaskTemplateDto ToDto(this TaskTemplateModel templateModel)
		{
			if (templateModel is null)
				return null;

			// Reverses ToModel: items are unwrapped back to their Item values and HasIsPublicField
			// is sent as HasVisibilityField, so a template passed through both methods keeps the
			// same fields. A null Checklists list, or a null Items list in any checklist, throws
			// in Select.
			var dto = new TaskTemplateDto()
			{
				Id = templateModel.Id,
				CreatorId = templateModel.CreatorId,
				CompanyId = templateModel.CompanyId,
				Description = templateModel.Description,
				Name = templateModel.Name,
				Checklists = templateModel.Checklists.Select(c => new ChecklistTemplateDto()
				{
					Id = c.Id,
					Description = c.Description,
					Items = c.Items.Select(i => i.Item).ToList(),
				}).ToList(),
				HasColorField = templateModel.HasColorField,
				Color = templateModel.Color,
				HasDueDateField = templateModel.HasDueDateField,
				HasVisibilityField = templateModel.HasIsPublicField,
				HasPropertyField = templateModel.HasPropertyField,
				HasLocationField = templateModel.HasLocationField,
				Visibility = templateModel.Visibility
			};

			return dto;
		}
	}
}
