/*
 * Maps each of the three incident statuses to a badge colour and to a status-select colour, with
 * the same pairing in both. Open is Info, InProgress is Warning and Closed is Success. Any other
 * value throws ArgumentOutOfRangeException.
 */
using System;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Enums;
using IncidentStatus = BriroBex.Portable.Common.Enums.Incidents.IncidentStatus;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class IncidentStatusExtensions
{
    public static BadgeColor GetBadgeColor(this IncidentStatus status) => status switch
    {
        IncidentStatus.InProgress => BadgeColor.Warning,
        IncidentStatus.Open => BadgeColor.Info,
        IncidentStatus.Closed => BadgeColor.Success,
        _ => throw new ArgumentOutOfRangeException()
    };

    public static StatusSelectColor GetStatusColor(this IncidentStatus status) => status switch
    {
        IncidentStatus.InProgress => StatusSelectColor.Warning,
        IncidentStatus.Open => StatusSelectColor.Info,
        IncidentStatus.Closed => StatusSelectColor.Success,
        _ => throw new ArgumentOutOfRangeException()
    };
}
