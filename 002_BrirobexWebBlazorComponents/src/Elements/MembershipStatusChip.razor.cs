/*
 * Shows a membership status as an OpBadge, with a small date line below it for declined
 * memberships. OnParametersSet turns Status into the badge text and colour whenever parameters
 * arrive. BuildRenderTree runs after it and only reads those two fields.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Elements;

public class MembershipStatusChip : ComponentBase
{
    [Parameter]
    public CompanyMembershipDisplayStatus Status { get; set; }

    [Parameter]
    public DateTime? DeclinedDate { get; set; }

    /// <summary>
    /// Both fields are set only in OnParametersSet. For a status the switch does not list, they
    /// keep their previous values, or null text and the enum's zero value if no status has matched
    /// yet.
    /// </summary>
    private string _text;
    private BadgeColor _color;
    
    protected override void OnParametersSet()
    {
        switch (Status)
        {
            // Invited and Active share the Success colour, and Declined and Inactive share
            // Default, so only the text tells each pair apart.
            case CompanyMembershipDisplayStatus.Invited:
                _text = Resource.Invited;
                _color = BadgeColor.Success;
                break;
            
            case CompanyMembershipDisplayStatus.Requesting:
                _text = Resource.RequestedToJoin;
                _color = BadgeColor.Info;
                break;
            
            case CompanyMembershipDisplayStatus.Declined:
                _text = Resource.Declined;
                _color = BadgeColor.Default;
                break;
            
            case CompanyMembershipDisplayStatus.Active:
                _text = Resource.Active;
                _color = BadgeColor.Success;
                break;
            
            case CompanyMembershipDisplayStatus.Inactive:
                _text = Resource.Inactive;
                _color = BadgeColor.Default;
                break;

            default:
                break;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-1");
        builder.AddAttribute(2, "b-9xw6pzvzs5");

        builder.OpenComponent<OpBadge>(3);
        builder.AddAttribute(4, "Color", _color);
        builder.AddAttribute(5, "Text", _text);
        builder.CloseComponent();

        // The date line needs both a Declined status and a date; a date with any other status is
        // ignored. The date is formatted through the Resource.OnX format string as its single
        // argument.
        if (Status == CompanyMembershipDisplayStatus.Declined && DeclinedDate.HasValue)
        {
            builder.OpenComponent<BrirobexText>(6);
            builder.AddAttribute(7, "Size", FontSize.Tiny);
            builder.AddAttribute(8, "Weight", FontWeight.Regular);
            builder.AddAttribute(9, "ChildContent",
                (RenderFragment)(content => content.AddContent(10, string.Format(Resource.OnX, DeclinedDate.Value))));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
