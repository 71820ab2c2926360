/*
 * Multiple and OtherDescribe are aliases of All and Other. Multiple shows All's text, "Multiple
 * injuries".
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Incidents;

public enum IncidentInjuryType
{
    NoInjury,
    [Description("Multiple injuries")]
    All,
    Other,
    Multiple = All,
    OtherDescribe = Other
}
