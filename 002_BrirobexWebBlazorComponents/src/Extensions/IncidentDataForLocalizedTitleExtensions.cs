/*
 * Builds an incident's display title from the localized description of its first incident type. An
 * Injury, Asset or Vehicle type adds a detail part after " - ", and a "+N" suffix counts the
 * remaining types.
 */
using System.Linq;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Interfaces;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class IncidentDataForLocalizedTitleExtensions
{
    public static string GetLocalizedTitle(this IIncidentDataForLocalizedTitle incident)
    {
        // Only the first type takes part. Later types decide neither the description nor which
        // detail branch runs.
        var incidentTypes = incident.IncidentTypes.Take(1).ToList();

        var type = incidentTypes
            .GetIncidentTypeString(incident.OtherIncidentType,
                incidentType => incidentType.GetLocalizedDescription());

        var title = type;

        // Because incidentTypes holds at most one item, at most one of these branches applies. The
        // injury branch lists every injury type, joined with ", ".
        if (incidentTypes.Contains(BriroBex.Portable.Common.Enums.Incidents.IncidentType.Injury))
        {
            var injuryTypes = incident.InjuryTypes.Select(injuryType => GetInjuryTypeLocalizedDescriptionOrOther(injuryType, incident.OtherInjuryType));
            var injuriesString = string.Join(", ", injuryTypes);
            title = type + " - " + injuriesString;
        }
        else if (incidentTypes.Contains(BriroBex.Portable.Common.Enums.Incidents.IncidentType.Asset))
        {
            var assetType = incident.EquipmentOrAssetType;
            title = type + " - " + assetType;
        }
        else if (incidentTypes.Contains(BriroBex.Portable.Common.Enums.Incidents.IncidentType.Vehicle))
        {
            var assetType = incident.VehicleType;
            title = type + " - " + assetType;
        }

        // For example, three types with Injury first and two injuries gives "<type> - <injury1>,
        // <injury2> +2".
        return incident.IncidentTypes.Count > 1
            ? $"{title} +{incident.IncidentTypes.Count - 1}"
            : title;
    }

    /// <summary>
    /// An Other injury uses the free-text value only when that value is not blank. Otherwise it
    /// falls back to the enum's localized description.
    /// </summary>
    private static string GetInjuryTypeLocalizedDescriptionOrOther(BriroBex.Portable.Common.Enums.Incidents.IncidentInjuryType injuryType, string otherInjuryTypeString) =>
        injuryType switch
        {
            BriroBex.Portable.Common.Enums.Incidents.IncidentInjuryType.Other when !otherInjuryTypeString.IsNullOrWhitespace() => otherInjuryTypeString,
            _ => injuryType.GetLocalizedDescription(),
        };
}
