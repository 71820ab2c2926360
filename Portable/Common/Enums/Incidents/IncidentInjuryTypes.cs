using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.EnumExtensions;

namespace BriroBex.Portable.Common.Enums.Incidents;

public static class IncidentInjuryTypes
{
    /// <summary>
    /// Each injury type once, in alphabetical order of its description, with Other last.
    /// </summary>
    public static List<IncidentInjuryType> OrderByAlpha() =>
        new[] { IncidentInjuryType.NoInjury, IncidentInjuryType.All }
            .OrderBy(type => type.GetLocalizedDescription())
            .Append(IncidentInjuryType.Other)
            .ToList();
}
