/*
 * Builds an incident risk model from its DTO and returns null for null input.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class IncidentRiskModelExtensions
{
    /// <summary>
    /// isNew is the only value not read from the DTO. It defaults to false, which is the value
    /// IncidentModelExtensions.ToModel gets, since it never passes this argument.
    /// </summary>
    public static IncidentRiskModel? ToModel(this IncidentRiskDto? dto, bool isNew = false)
    {
        return dto == null
            ? null
            : new IncidentRiskModel
            {
                Id = dto.Id,
                IncidentId = dto.IncidentId,
                RiskId = dto.RiskId,
                RiskTitle = dto.RiskTitle,
                RiskType = dto.RiskType,
                IsNew = isNew
            };
    }
}
