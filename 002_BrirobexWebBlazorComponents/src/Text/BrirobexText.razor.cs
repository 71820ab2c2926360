/*
 * Renders text as a heading or paragraph element chosen from Size, with CSS classes built from the
 * size, weight, colour and layout flags. ElementName, WeightClass and WeightOnDesktopClass map
 * enum values to tags and class names and throw for values outside their cases. CombinedClasses
 * assembles these with MudBlazor's CssBuilder and adds each conditional class only when its flag
 * holds.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Text;

public class BrirobexText : ComponentBase {
    [Parameter]
    public string Id { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public FontSize Size { get; set; } = FontSize.Default;

    [Parameter]
    public bool OverrideSize { get; set; } = false;

    [Parameter]
    public FontWeight Weight { get; set; } = FontWeight.Regular;

    /// <summary>
    /// Null leaves out the colour class entirely; the default colour is black.
    /// </summary>
    [Parameter]
    public FontColor? Color { get; set; } = FontColor.Black;

    [Parameter]
    public FontWeight FontWeightOnDesktop { get; set; } = FontWeight.Regular;

    [Parameter]
    public bool UseMarkupStyling { get; set; }

    [Parameter]
    public bool ConcatenateText { get; set; }

    [Parameter]
    public bool Responsive { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, ElementName);
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", CombinedClasses);
        builder.AddAttribute(3, "style", Style);
        builder.AddAttribute(4, "b-r3rt7lmwty");
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }

    /// <summary>
    /// H1 to H6 map to the matching heading tags, and any other defined FontSize, such as Default,
    /// renders as a paragraph. A cast value that is not defined throws.
    /// </summary>
    private string ElementName => Size switch {
        FontSize.H1 => "h1",
        FontSize.H2 => "h2",
        FontSize.H3 => "h3",
        FontSize.H4 => "h4",
        FontSize.H5 => "h5",
        FontSize.H6 => "h6",
        _ when Enum.IsDefined(Size) => "p",
        _ => throw new ArgumentOutOfRangeException()
    };

    private string CombinedClasses =>
        new CssBuilder()
            .AddClass(Class)
            .AddClass(WeightClass)
            .AddClass(Size.ToString(), !OverrideSize)
            .AddClass(ColorMap.GetFontColorClass(Color.GetValueOrDefault()), Color.HasValue)
            .AddClass("text-ellipses", ConcatenateText)
            .AddClass("is-markup", UseMarkupStyling)
            .AddClass("is-not-responsive", !Responsive)
            .AddClass(WeightOnDesktopClass, Responsive && FontWeightOnDesktop != FontWeight.Regular)
            .Build();

    private string WeightClass => Weight switch {
        FontWeight.Light => "font-light",
        FontWeight.Book => "font-book",
        FontWeight.Regular => "font-regular",
        FontWeight.Medium => "font-medium",
        FontWeight.SemiBold => "font-semi-bold",
        FontWeight.Bold => "font-bold",
        _ => throw new ArgumentOutOfRangeException()
    };

    private string WeightOnDesktopClass => FontWeightOnDesktop switch {
        FontWeight.Light => "font-sm-light",
        FontWeight.Book => "font-sm-book",
        FontWeight.Regular => "font-sm-regular",
        FontWeight.Medium => "font-sm-medium",
        FontWeight.SemiBold => "font-sm-semi-bold",
        FontWeight.Bold => "font-sm-bold",
        _ => throw new ArgumentOutOfRangeException()
    };
}
