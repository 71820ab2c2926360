/*
 * Renders a linked incident as a card without shadow that holds a flex row. The left side shows
 * the incident title above its status badge, and the right side holds a small menu whose single
 * item opens the incident's Url in a new tab. Every part reads the Incident parameter, so it must
 * be set before rendering. When the user lacks access, the item is disabled rather than hidden.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Incidents;

public class LinkedIncident : ComponentBase
{
    [Parameter] public LinkedIncidentModel Incident { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddComponentParameter(1, "HasContentPadding", false);
        builder.AddComponentParameter(2, "HasShadow", false);
        // Uses a CSS variable, so the border colour comes from the page's stylesheet.
        builder.AddComponentParameter(3, "Style", "border-color: var(--gray-200)");
        builder.AddComponentParameter(4, "Class", "flex-auto");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenElement(6, "div");
            card.AddAttribute(7, "class", "d-flex gap-3 pa-4 ");

            card.OpenElement(8, "div");
            card.AddAttribute(9, "class", "flex-auto");

            card.OpenComponent<BrirobexText>(10);
            card.AddComponentParameter(11, "Size", FontSize.Small);
            card.AddComponentParameter(12, "Color", (FontColor?)FontColor.Gray900);
            card.AddComponentParameter(13, "Class", "mb-1");
            // The title is built again on each render, so a change to Incident.Title shows on the
            // next render.
            card.AddAttribute(14, "ChildContent", (RenderFragment)(title =>
            {
                // A null, empty or whitespace-only Title falls back to the localized title taken
                // from the incident.
                if (string.IsNullOrWhiteSpace(Incident.Title))
                    title.AddContent(15, Incident.GetLocalizedTitle());
                else
                    title.AddContent(16, Incident.Title);
            }));
            card.CloseComponent();

            card.AddMarkupContent(17, "\r\n            ");
            // Opened as a badge component so the incident status chip is rendered.
            card.OpenComponent<OpBadge>(18);
            // Uppercased with the invariant culture so the chip text has the same casing whatever
            // the current culture is.
            card.AddComponentParameter(19, "Text", Incident.Status.GetLocalizedDescription().ToUpperInvariant());
            card.AddComponentParameter(33, "Color", Incident.Status.GetBadgeColor());
            card.CloseComponent();

            // Closes only the left column, so the menu that follows sits beside it inside the
            // padded row.
            card.CloseElement();

            card.AddMarkupContent(20, "\r\n        ");
            card.OpenComponent<BrirobexMenu>(21);
            card.AddComponentParameter(22, "Size", Size.Small);
            card.AddComponentParameter(23, "AnchorOrigin", Origin.CenterRight);
            card.AddComponentParameter(24, "TransformOrigin", Origin.TopRight);
            card.AddAttribute(25, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<BrirobexMenuItem>(26);
                menu.AddComponentParameter(27, "Icon", "icon-link-external-01");
                menu.AddComponentParameter(28, "Href", Incident.Url);
                menu.AddComponentParameter(29, "Target", "_blank");
                menu.AddComponentParameter(30, "Disabled", !Incident.HasUserAccess);
                menu.AddAttribute(31, "ChildContent", (RenderFragment)(item =>
                {
                    item.AddContent(32, Resource.GoToSource);
                }));
                menu.CloseComponent();
            }));
            card.CloseComponent();

            // Closes the outer row div that was opened first inside the card content.
            card.CloseElement();
        }));
        builder.CloseComponent();
    }
}
