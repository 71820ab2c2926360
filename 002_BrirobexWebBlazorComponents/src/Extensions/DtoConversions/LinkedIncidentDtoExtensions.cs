/*
 * Copies a linked incident DTO into its model field by field, including the incident, injury,
 * equipment and vehicle type fields and the free-text "other" types.
 */
using Brirobex.WebBlazor.Components.Models.Tasks;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class LinkedIncidentDtoExtensions
{
    /// <summary>
    /// Unlike the incident conversions, this method has no null check, so dto must not be null. A
    /// null dto throws NullReferenceException when its first property is read.
    /// </summary>
    public static LinkedIncidentModel ToModel(this LinkedIncidentDto dto)
    {
        return new LinkedIncidentModel
        {
            IncidentId = dto.IncidentId,
            Title = dto.Title,
            Url = dto.Url,
            HasUserAccess = dto.HasUserAccess,
            Status = dto.Status,
            IncidentTypes = dto.IncidentTypes,
            OtherIncidentType = dto.OtherIncidentType,
            InjuryTypes = dto.InjuryTypes,
            OtherInjuryType = dto.OtherInjuryType,
            EquipmentOrAssetType = dto.EquipmentOrAssetType,
            VehicleType = dto.VehicleType
        };
    }
}
