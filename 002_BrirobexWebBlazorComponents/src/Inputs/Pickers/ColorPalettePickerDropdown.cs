/*
 * Shows the current color as a dot inside a dropdown activator. Opening the dropdown shows a grid
 * of ColorPalettePickerButton swatches, one for each Palette entry. Picking a swatch goes through
 * UpdateColor, which sets Color and closes the dropdown. Color's setter raises ColorChanged, so
 * the parent hears about the pick. The open state lives in _isOpen and is shared by the Dropdown,
 * its activator button and UpdateColor.
 */
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dropdowns;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Layouts;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

public class ColorPalettePickerDropdown : ComponentBase
{
    private string _color;
    /// <summary>
    /// The setter ignores a repeated value and raises ColorChanged on every real change. This
    /// includes a new value that the parent itself passes in as a parameter, not only clicks.
    /// </summary>
    [Parameter] public string Color
    {
        get => _color;
        set
        {
            if (value == _color)
                return;

            _color = value;
            ColorChanged.InvokeAsync(_color);
        }
    }
    [Parameter] public EventCallback<string> ColorChanged { get; set; }
    [Parameter] public IEnumerable<string> Palette { get; set; }
    [Parameter] public string DropdownClass { get; set; }
    [Parameter] public int Columns { get; set; } = 2;
    private bool _isOpen;
    private string PaletteStyle => $"display: grid;gap: 8px;grid-template-columns: {PaletteGridTemplateColumns};";
    /// <summary>
    /// Repeats "auto " Columns times, one grid track per column. For example, Columns = 3 gives
    /// "auto auto auto ". Zero gives an empty template, and a negative count makes
    /// StringBuilder.Insert throw.
    /// </summary>
    private string PaletteGridTemplateColumns => new StringBuilder().Insert(0, "auto ", Columns).ToString();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dropdown>(0);
        __builder.AddComponentParameter(1, "IsOpen", _isOpen);
        // Keeps _isOpen in step when the Dropdown opens or closes itself, for example on an
        // outside click.
        __builder.AddComponentParameter(2, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, __value => _isOpen = __value));
        __builder.AddAttribute(3, "Activator", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<DropdownActivatorButton>(4);
            __builder2.AddComponentParameter(5, "IsOpen", _isOpen);
            // The activator toggles the same _isOpen flag that is passed to both the Dropdown and
            // the button.
            __builder2.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, () => _isOpen = !_isOpen));
            __builder2.AddAttribute(7, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<ColoredDot>(8);
                __builder3.AddComponentParameter(9, "Color", Color);
                __builder3.AddComponentParameter(10, "Style", "width: 36px;height: 36px;min-height: 36px;min-width: 36px;");
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(11, "Content", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<LayoutFrame>(12);
            __builder2.AddComponentParameter(13, "Class", DropdownClass);
            __builder2.AddComponentParameter(14, "Shadow", Enums.Shadow.Sm);
            __builder2.AddComponentParameter(15, "Style", "border-radius: 8px;padding: 8px;");
            __builder2.AddAttribute(16, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenElement(17, "div");
                __builder3.AddAttribute(18, "style", PaletteStyle);

                // Palette is enumerated on each render of the open content, so it must not be null
                // once the dropdown shows.
                foreach (var color in Palette)
                {
                    __builder3.OpenComponent<ColorPalettePickerButton>(19);
                    __builder3.AddComponentParameter(20, "Color", color);
                    // Selection is plain string equality. "#FFF" and "#fff" are different, and a
                    // Color that is not in the palette highlights no swatch.
                    __builder3.AddComponentParameter(21, "Selected", Color == color);
                    // Each loop iteration has its own color variable, so every button's lambda
                    // keeps the color it was rendered with.
                    __builder3.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create(this, () => UpdateColor(color)));
                    __builder3.CloseComponent();
                }

                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
        }));

        __builder.CloseComponent();
    }

    /// <summary>
    /// Assigns through the Color property so ColorChanged fires, then closes the dropdown. The
    /// callback was created with this component as receiver, so the component rerenders afterwards
    /// and the dropdown closes.
    /// </summary>
    private void UpdateColor(string newColor)
    {
        Color = newColor;
        _isOpen = false;
    }
}
