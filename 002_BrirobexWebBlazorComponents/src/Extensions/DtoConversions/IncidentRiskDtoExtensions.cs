/*
 * Turns an editable incident risk back into its DTO and returns null for null input. The model's
 * IsNew flag is not carried over, so only the id, incident id, risk id, title and type reach the
 * DTO.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class IncidentRiskDtoExtensions
{
    public static IncidentRiskDto? ToDto(this IncidentRiskModel? model)
    {
        return model == null
            ? null
            : new IncidentRiskDto
            {
                Id = model.Id,
                IncidentId = model.IncidentId,
                RiskId = model.RiskId,
                RiskTitle = model.RiskTitle,
                RiskType = model.RiskType
            };
    }
}
