/*
 * Declares create, read, update and delete for property groups within a company. CreateGroup
 * returns a long, and create and update both accept the same upsert DTO.
 */
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IPropertyGroupService
{
    Task<long> CreateGroup(long companyId, PropertyGroupUpsertDto dto);
    Task<PropertyGroupWithPropertiesDto> GetGroupWithProperties(long companyId, long groupId);
    Task<PropertyGroupDto> UpdateGroup(long companyId, long groupId, PropertyGroupUpsertDto dto);
    Task<bool> DeleteGroup(long companyId, long groupId);
}
