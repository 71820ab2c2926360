using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class VisitorCard
{
    [Parameter] public PropertyVisitorDto Visitor { get; set; }
    [Parameter] public EventCallback<PropertyVisitorDto> SendCheckInReminder { get; set; }

    private string EventOccurredTooltip()
    {
        // Both times are converted to local time before their dates are compared, so the day
        // boundary is the viewer's local midnight. An event from another local day shows its short
        // date and time; one from today shows only its time. Visitor must be set before this is
        // called.
        if (Visitor.EventOccurredUtc.ToLocalTime().Date != DateTime.UtcNow.ToLocalTime().Date)
        {
            return $"{Visitor.EventOccurredUtc.ToLocalTime().ToShortDateString()} {Visitor.EventOccurredUtc.ToLocalTime().ToShortTimeString()}";
        }
        else
        {
            return $"{Visitor.EventOccurredUtc.ToLocalTime().ToShortTimeString()}";
        }
    }
}
