/*
 * Renders a vertically stacked icon-and-label tile as a CommandMenuItem. Icon color, label color
 * and background come from the Selected and Disabled flags, with Selected taking precedence over
 * Disabled. AutoClose is not passed, so CommandMenuItem's default of false applies and clicking
 * this tile leaves any parent dropdown open.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Menus;

public class IconCommandMenuItem : ComponentBase
{
    [Parameter] public string Icon { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Selected { get; set; }
    [Parameter] public bool Readonly { get; set; }
    private string IconStyle => $"color: var({IconColor});font-size: 24px;";
    private string IconColor
    {
        get
        {
            // Precedence is Selected, then Disabled, then normal. An item that is both selected
            // and disabled is shown in emerald.
            if (Selected) return "--web-emerald-700";
            return Disabled ? "--web-gray-300" : "--web-gray-600";
        }
    }
    private string ButtonStyle
    {
        get
        {
            // Only selected items get a tinted background; otherwise the style is empty.
            return Selected ? "background-color: var(--web-emerald-100)" : string.Empty;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CommandMenuItem>(0);
        // The parameterless OnClick is adapted to a MouseEventArgs callback, which is the type
        // CommandMenuItem expects. The mouse arguments are not passed to the caller's handler.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddComponentParameter(2, "Disabled", Disabled);
        builder.AddComponentParameter(3, "Selected", Selected);
        builder.AddComponentParameter(4, "Style", ButtonStyle);
        builder.AddComponentParameter(5, "Readonly", Readonly);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "d-flex flex-column align-center w100 px-2 py-1 gap-1");

            content.OpenComponent<MudBlazor.MudIcon>(9);
            content.AddComponentParameter(10, "Icon", Icon);
            content.AddComponentParameter(11, "Style", IconStyle);
            content.CloseComponent();

            content.OpenComponent<BrirobexText>(12);
            content.AddComponentParameter(13, "Weight", FontWeight.SemiBold);
            // This uses the same precedence as IconColor, so the label matches the icon. The cast
            // to nullable FontColor matches the parameter type that BrirobexText receives.
            content.AddComponentParameter(14, "Color", (FontColor?)(Selected ? FontColor.Emerald700 : Disabled ? FontColor.Gray300 : FontColor.Gray600));
            content.AddAttribute(15, "ChildContent", (RenderFragment)(label => label.AddContent(16, Text)));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
