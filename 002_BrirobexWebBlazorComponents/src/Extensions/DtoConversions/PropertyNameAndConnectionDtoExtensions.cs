/*
 * Maps a property name-and-connection DTO to its model by copying the id, the name and the company
 * farm connection type.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyNameAndConnectionDtoExtensions
{
    public static PropertyNameAndConnectionModel ToModel(this PropertyNameAndConnectionDto dto)
    {
        return new PropertyNameAndConnectionModel
        {
            Id = dto.Id,
            Name = dto.Name,
            CompanyFarmConnectionType = dto.CompanyFarmConnectionType,
        };
    }
}
