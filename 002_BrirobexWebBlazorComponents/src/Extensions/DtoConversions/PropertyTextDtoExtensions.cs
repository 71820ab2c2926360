/*
 * Turns a property text DTO into a selectable property model with its id as PropertyId and its
 * name, or null for a null DTO.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyTextDtoExtensions
{
    public static SelectablePropertyModel? ToSelectablePropertyModel(this PropertyTextDto? dto)
    {
        if (dto == null)
        {
            return null;
        }

        return new SelectablePropertyModel
        {
            PropertyId = dto.Id,
            Name = dto.Name
        };
    }
}
