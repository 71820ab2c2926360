using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums.Incidents;

namespace BriroBex.Portable.Common.Extensions;

public static class IncidentTypeExtensions
{
    /// <summary>
    /// The incident types as one text, e.g. "Violence, Fire". The Other type shows the text given for it when
    /// there is one.
    /// </summary>
    public static string GetIncidentTypeString(this IEnumerable<IncidentType> incidentTypes, string otherIncidentType,
        Func<IncidentType, string> describe) =>
        string.Join(", ", incidentTypes.Select(type =>
            type == IncidentType.OtherDescribe && !string.IsNullOrWhiteSpace(otherIncidentType)
                ? otherIncidentType
                : describe(type)));
}
