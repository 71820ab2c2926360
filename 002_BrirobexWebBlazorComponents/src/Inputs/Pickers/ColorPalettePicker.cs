/*
 * Sets up the MudBlazor color picker as a static, outlined grid of swatches. The color field,
 * sliders and text inputs are hidden, so a color can only be chosen by clicking a swatch.
 */
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

public class ColorPalettePicker : MudColorPicker
{
    /// <summary>
    /// Only delegates to the base render, so the output comes entirely from MudColorPicker with the
    /// settings from the constructor.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        base.BuildRenderTree(__builder);
    }

    public ColorPalettePicker() : base()
    {
        ShowColorField = false;
        ShowSliders = false;
        ShowInputs = false;

        PickerVariant = PickerVariant.Static;
        ColorPickerView = ColorPickerView.Grid;
        Variant = Variant.Outlined;
        Class = "flex-sm-row";
    }
}
