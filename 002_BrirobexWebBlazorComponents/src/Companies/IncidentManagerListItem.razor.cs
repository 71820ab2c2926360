/*
 * Renders one incident manager entry: an avatar, then a column with the full name, the active
 * company name in smaller grey text, and a row of role chips. The chips follow two independent
 * flags on User, IsCompanyAdmin and IsPropertyAdminForPropertyIncident. The row may therefore show
 * both chips, one or none, always in that order. User must be set before rendering, because every
 * part reads its properties.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Companies;

public class IncidentManagerListItem : ComponentBase
{
    /// <summary>User model to be rendered as list item</summary>
    [Parameter]
    public IncidentManagerDto User { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<Brirobex.WebBlazor.Components.Profile.UserAvatar>(0);
        builder.AddComponentParameter(1, "Class", "mr-2");
        builder.AddComponentParameter(2, "Size", MudBlazor.Size.Medium);
        builder.AddComponentParameter(3, "Name", User.FullName);
        // A null ProfileImage and a null Uri both become an empty string, so UserAvatar always
        // gets a non-null ImageUri.
        builder.AddComponentParameter(4, "ImageUri", User.ProfileImage?.Uri ?? string.Empty);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n\r\n");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex flex-column mr-1");
        // Lets long names and company names break anywhere instead of overflowing the item's
        // width.
        builder.AddAttribute(8, "style", "overflow-wrap: anywhere;");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(9);
        builder.AddComponentParameter(10, "Size", Brirobex.WebShared.Enums.FontSize.Default);
        builder.AddComponentParameter(11, "Color", (Brirobex.WebShared.Enums.FontColor?)Brirobex.WebShared.Enums.FontColor.DarkSmoke);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)((builder2) => {
            builder2.AddContent(13, User.FullName);
        }
        ));
        builder.CloseComponent();
        builder.AddMarkupContent(14, "\r\n    ");
        builder.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(15);
        builder.AddComponentParameter(16, "Size", Brirobex.WebShared.Enums.FontSize.Small);
        builder.AddComponentParameter(17, "Color", (Brirobex.WebShared.Enums.FontColor?)Brirobex.WebShared.Enums.FontColor.Grey);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)((builder2) => {
            builder2.AddContent(19, User.ActiveCompanyName);
        }
        ));
        builder.CloseComponent();
        builder.AddMarkupContent(20, "\r\n    ");
        // This row is emitted even when neither flag is set, which leaves an empty flex container
        // that keeps its top margin.
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "d-flex flex-wrap gap-1");
        builder.AddAttribute(23, "style", "margin-top: 6px;");
        if (User.IsCompanyAdmin)
        {
            builder.OpenComponent<MudChip<string>>(24);
            builder.AddComponentParameter(25, "Text", Brirobex.WebBlazor.Components.Resources.Resource.CompanyAdmin);
            builder.AddComponentParameter(26, "Color", MudBlazor.Color.Default);
            builder.AddComponentParameter(27, "Size", MudBlazor.Size.Small);
            builder.CloseComponent();
        }
        // Not an else branch: a user who is both a company admin and a property admin gets both
        // chips.
        if (User.IsPropertyAdminForPropertyIncident)
        {
            builder.OpenComponent<MudChip<string>>(28);
            builder.AddComponentParameter(29, "Text", Brirobex.WebBlazor.Components.Resources.Resource.PropertyAdmin);
            builder.AddComponentParameter(30, "Color", MudBlazor.Color.Default);
            builder.AddComponentParameter(31, "Size", MudBlazor.Size.Small);
            builder.CloseComponent();
        }
        // Closes the chip row first, then the outer column opened earlier.
        builder.CloseElement();
        builder.CloseElement();
    }
}
