using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos.Incidents;

namespace Portable.Dtos.Extensions;

/// <summary>
/// One line of text for each list of an incident's audited state, each item named by the caller; the
/// free-text "other" entry, where the state has one, comes last.
/// </summary>
public static class IncidentAuditStateDtoExtensions
{
    public static string GetIncidentTypeString(this IncidentAuditStateDto dto, Func<IncidentType, string> name) =>
        Join(dto.IncidentTypes, name, dto.OtherIncidentType);

    public static string GetInjuryTypeString(this IncidentAuditStateDto dto, Func<IncidentInjuryType, string> name) =>
        Join(dto.InjuryTypes, name, dto.OtherInjuryType);

    public static string GetLocationsOnBodyString(this IncidentAuditStateDto dto, Func<IncidentBodyLocationOfInjury, string> name) =>
        Join(dto.LocationsOnBody, name, null);

    public static string GetContributingFactorsString(this IncidentAuditStateDto dto, Func<IncidentContributingFactor, string> name) =>
        Join(dto.ContributingFactors, name, null);

    private static string Join<T>(IEnumerable<T> items, Func<T, string> name, string other)
    {
        var names = (items ?? Enumerable.Empty<T>()).Select(name).ToList();
        if (!string.IsNullOrWhiteSpace(other))
        {
            names.Add(other);
        }
        return string.Join(", ", names);
    }
}
