/*
 * Renders one coloured button per palette entry inside an input group and tracks the chosen colour
 * as a string. A click assigns that colour to Value, whose setter stores it and raises
 * ValueChanged. The next render then marks the matching button active and adds a dark flag to
 * buttons whose colour counts as dark.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Models;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

public class OpColorPalettePicker : ComponentBase
{
    private string _value;

    [Parameter]
    public string? Value
    {
        get => _value;
        set
        {
            // Assigning the current value returns early, so clicking the already active colour
            // raises no event. The setter also runs when the parent passes a new value, and the
            // ValueChanged task is not awaited.
            if (value == _value)
            {
                return;
            }

            _value = value;
            ValueChanged.InvokeAsync(_value); // just pass the output through
        }
    }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public IEnumerable<string> Palette { get; set; }

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "op-color-palette-picker");

        builder.OpenComponent<OpInputGroup>(2);
        builder.AddComponentParameter(3, "Label", Label);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(5, "div");
            content.AddAttribute(6, "class", "op-color-palette-picker-list");

            // Palette must not be null. Each iteration captures its own color, so every button's
            // click sets the colour it is painted with.
            foreach (var color in Palette)
            {
                content.OpenElement(7, "button");
                content.AddAttribute(8, "style", "background-color: " + color + ";");
                content.AddAttribute(9, "class", ButtonClass(color));
                content.AddAttribute(10, "type", "button");
                content.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Value = color; }));
                content.AddAttribute(12, "disabled", Disabled);

                content.OpenElement(13, "span");
                content.AddAttribute(14, "class", "op-color-palette-picker-icon icon2-check");
                content.AddAttribute(15, "style", "font-size: 24px;");
                content.CloseElement();

                content.CloseElement();
            }

            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private string ButtonClass(string color)
    {
        // The comparison is exact and case-sensitive, so "#FFF" does not match "#fff". A button
        // whose colour equals Value and counts as dark gets both "is-active" and "is-dark" after
        // the base class.
        return $"op-color-palette-picker-button {(color == Value ? "is-active" : "")} {(BriroBex.Portable.Common.Models.Color.FromHtml(color).IsDarkColor ? "is-dark" : "")}";
    }
}
