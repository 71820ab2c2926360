/*
 * Formats a visit's on-site time as short text inside a small text element. Hours and minutes come
 * from DurationDto when it is set, and otherwise from OverdueDto. DurationText turns them into
 * day, hour and minute parts and joins them in that order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Teams;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Cells;

public class VisitDurationCell : ComponentBase
{
    [Parameter] public TeamMemberVisitDto? DurationDto { get; set; }
    [Parameter] public TeamMemberVisitHistoryDto? OverdueDto { get; set; }

    /// <summary>
    /// Whole on-site hours. DurationDto takes precedence over OverdueDto, and the value is null
    /// when neither is set.
    /// </summary>
    private uint? Hour => DurationDto == null
        ? OverdueDto?.OverdueOnSiteHours()
        : DurationDto.DurationOnSiteHours();
    
    private uint? Minute => DurationDto == null
        ? OverdueDto?.OverdueOnSiteMinutes()
        : DurationDto.DurationOnSiteMinutes();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<BrirobexText>(1);
        builder.AddComponentParameter(2, "Size", FontSize.Small);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(textContent =>
        {
            textContent.AddContent(4, DurationText());
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private string DurationText()
    {
        string daysText = "";
        string hoursText = "";
        string minutesText = "";
        // Example: Hour 50 and Minute 5 give 50 / 24 = 2 days, then 50 % 24 = 2 hours appended to
        // daysText, then 5 minutes. hoursText stays empty because this branch already covers the
        // hours.
        if (Hour is >= 24)
        {
            daysText = ((int)(Hour.Value / 24)).FormatCountWithPluralisation(Resource.DaySingular, Resource.DayPlural) + " ";
            if (Hour % 24 > 0) daysText += ((int)(Hour.Value % 24)).ToCountWithPluralisation(Resource.Hour, Resource.Hours) + " ";
        }
        else if (Hour >= 1)
        {
            hoursText = ((int)Hour.Value).ToCountWithPluralisation(Resource.Hour, Resource.Hours) + " ";
        }

        if (Minute is > 0)
        {
            minutesText = ((int)Minute.Value).ToCountWithPluralisation(Resource.Min, Resource.Mins) ?? "";
        }

        // The "<1" text appears only when Hour is 0 and Minute is 0. Null values fail both
        // patterns, so when both are null the result is an empty string.
        if (Hour is < 1 && Minute is < 1)
        {
            minutesText = "<1 " + Resource.Min;
        }

        return daysText + hoursText + minutesText;
    }
}
