/*
 * OtherDescribe shows as "Other" through its Description; Unknown is the default, 0.
 */
using System.ComponentModel;

namespace BriroBex.Portable.Common.Enums.Incidents;

public enum IncidentContributingFactor
{
    Unknown,
    [Description("Other")]
    OtherDescribe
}
