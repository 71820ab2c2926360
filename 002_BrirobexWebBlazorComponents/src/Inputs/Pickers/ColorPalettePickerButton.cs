/*
 * Renders one palette swatch as an empty button. Its inline background is the Color string, and
 * its class gains "is-selected" when Selected is true. A click is forwarded to the OnClick
 * callback that the parent supplies.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

public class ColorPalettePickerButton : ComponentBase
{
    [Parameter] public string Color { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public bool Selected { get; set; }
    /// <summary>
    /// Color is placed into the style attribute as written, so it has to be a value CSS accepts for
    /// background-color.
    /// </summary>
    private string Style => $"background-color: {Color}";
    private string Class => new CssBuilder("color-palette-picker-btn")
        .AddClass("is-selected", Selected)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "button");
        __builder.AddAttribute(1, "class", Class);
        __builder.AddAttribute(2, "style", Style);
        // OnClick takes no arguments; it is wrapped as a MouseEventArgs callback so it fits the
        // DOM onclick event.
        __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        __builder.CloseElement();
    }
}
