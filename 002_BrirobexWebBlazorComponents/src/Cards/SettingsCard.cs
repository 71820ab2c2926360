/*
 * Renders a settings section box: a heading and a subheading stacked at the top, a divider, then
 * the caller's ChildContent, all inside a settings-card div with an optional inline style. Only
 * the heading gets an explicit size and weight; the subheading uses BrirobexText's defaults.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Cards;

public class SettingsCard : ComponentBase
{
    [Parameter] public string Heading { get; set; } = null!;
    [Parameter] public string? Subheading { get; set; }
    [Parameter] public string? Style { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "settings-card");
        // When Style is null, Blazor leaves the style attribute off the element.
        builder.AddAttribute(2, "style", Style);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex flex-column gap-1");
        builder.OpenComponent<BrirobexText>(5);
        builder.AddComponentParameter(6, "Size", FontSize.TextLg);
        builder.AddComponentParameter(7, "Weight", FontWeight.Semibold);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, Heading)));
        builder.CloseComponent();
        builder.OpenComponent<BrirobexText>(9);
        // A null Subheading still renders this second BrirobexText, only with empty text content.
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(content => content.AddContent(0, Subheading)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<MudBlazor.MudDivider>(11);
        builder.CloseComponent();
        // ChildContent comes after the divider, so callers supply only the body of the section.
        builder.AddContent(12, ChildContent);
        builder.CloseElement();
    }
}
