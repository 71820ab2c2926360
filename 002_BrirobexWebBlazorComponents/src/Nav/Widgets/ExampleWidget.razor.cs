/*
 * Renders a fixed sample widget: a WidgetContainer holding a white semi-bold title and three
 * WidgetButtons, each given only an icon name and a text label. Nothing is loaded or stored, so
 * every render produces the same tree. The nested RenderFragment lambdas supply each component's
 * ChildContent, and WidgetButton then wraps its label in a MudButton.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class ExampleWidget : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<WidgetContainer>(1);
        // The container's body is passed as its ChildContent fragment, and WidgetContainer places
        // it inside its styled div, so everything below renders within that one panel.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.OpenComponent<BrirobexText>(3);
            builder2.AddComponentParameter(4, "Size", FontSize.Medium);
            builder2.AddComponentParameter(5, "Weight", FontWeight.SemiBold);
            builder2.AddComponentParameter(6, "Color", (FontColor?)FontColor.WebWhite);
            builder2.AddAttribute(7, "ChildContent", (RenderFragment)(builder3 =>
            {
                builder3.AddMarkupContent(8, "\r\n            Example Widget\r\n        ");
            }));
            builder2.CloseComponent();
            builder2.AddMarkupContent(9, "\r\n        ");
            // These buttons get no Href or OnClick, so WidgetButton's Target resolves to "_blank"
            // for the empty Href, and its click callback is the default empty one.
            builder2.OpenComponent<WidgetButton>(10);
            builder2.AddComponentParameter(11, "Icon", "icon-location-property");
            builder2.AddAttribute(12, "ChildContent", (RenderFragment)(builder3 =>
            {
                builder3.AddContent(13, "Add Property");
            }));
            builder2.CloseComponent();
            builder2.AddMarkupContent(14, "\r\n        ");
            builder2.OpenComponent<WidgetButton>(15);
            builder2.AddComponentParameter(16, "Icon", "icon-users-01");
            builder2.AddAttribute(17, "ChildContent", (RenderFragment)(builder3 =>
            {
                builder3.AddContent(18, "Invite To Team");
            }));
            builder2.CloseComponent();
            builder2.AddMarkupContent(19, "\r\n        ");
            builder2.OpenComponent<WidgetButton>(20);
            builder2.AddComponentParameter(21, "Icon", "icon-layers-three-01");
            builder2.AddAttribute(22, "ChildContent", (RenderFragment)(builder3 =>
            {
                builder3.AddContent(23, "Add Contractor");
            }));
            builder2.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
