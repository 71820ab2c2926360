/*
 * Renders one number as a dashboard tile: an h6 heading with Title, a tinted circle holding Value,
 * and a line beneath for an optional change percentage. The percentage line takes one of three
 * branches: null, zero or any other value. DisplayPercentageStyle only sets the color in the
 * branches that pass it in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.CompanyDashboard;

public class NumericMetric : ComponentBase
{
    [Parameter]
    public int Value { get; set; }
    
    [Parameter]
    public string Title { get; set; }
    
    [Parameter]
    public string Class { get; set; }
    
    [Parameter]
    public string CircleDiameter { get; set; } = "100px";

    [Parameter]
    public double? Percentage { get; set; }

    /// <summary>
    /// Negative values get the red variable and anything else gets emerald. With a null Percentage
    /// the lifted comparison is false, so emerald is chosen. For -3.5 the result is "color:
    /// var(--web-red);".
    /// </summary>
    private string DisplayPercentageStyle => Percentage < 0
        ? "color: var(--web-red);"
        : "color: var(--web-emerald);";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Class is placed before the fixed utility classes; a null Class concatenates as empty,
        // leaving only the leading space.
        builder.AddAttribute(1, "class", Class + " d-flex flex-column align-center gap-2");

        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Typo", Typo.h6);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(title => title.AddContent(5, Title)));
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "mud-theme-tertiary px-8 rounded-circle d-flex justify-center align-center");
        // The diameter sets both height and min-width, so the default gives "height: 100px;
        // min-width: 100px;" and the shape can grow wider than tall when Value needs room.
        builder.AddAttribute(9, "style", "height: " + CircleDiameter + "; min-width: " + CircleDiameter + ";");
        builder.OpenComponent<MudText>(10);
        builder.AddComponentParameter(11, "Typo", Typo.h4);
        builder.AddComponentParameter(12, "Class", "font-semi-bold");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(value => value.AddContent(14, Value)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "py-4");
        // A null Percentage still renders an h6 line holding a non-breaking space, so the tile
        // keeps the height of tiles that show a percentage.
        if (Percentage is null)
        {
            builder.OpenComponent<MudText>(18);
            builder.AddComponentParameter(19, "Style", DisplayPercentageStyle);
            builder.AddComponentParameter(20, "Typo", Typo.h6);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(empty => empty.AddMarkupContent(22, "&nbsp;")));
            builder.CloseComponent();
        }
        else if (Percentage == 0)
        {
            // Zero renders as "0%" with no Style parameter, so it takes the default text color
            // rather than red or emerald.
            builder.OpenComponent<MudText>(23);
            builder.AddComponentParameter(24, "Typo", Typo.h6);
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(percentage =>
            {
                percentage.AddContent(26, Percentage);
                percentage.AddMarkupContent(27, "%");
            }));
            builder.CloseComponent();
        }
        else
        {
            // Non-zero values are colored by sign: 12.5 renders "12.5%" in emerald and -4 renders
            // "-4%" in red.
            builder.OpenComponent<MudText>(28);
            builder.AddComponentParameter(29, "Style", DisplayPercentageStyle);
            builder.AddComponentParameter(30, "Typo", Typo.h6);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(percentage =>
            {
                percentage.AddContent(32, Percentage);
                percentage.AddMarkupContent(33, "%");
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
