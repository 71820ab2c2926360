/*
 * Draws a circular progress indicator from three stacked layers inside a relatively positioned
 * "ring-size" div. A full SVG circle is the track, a MudProgressCircular shows Value against Max
 * over it, and the raw Value appears as centred text. Both rings get the same size class and the
 * same variant colour class, built by AddVariantClass.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Elements;

public class ProgressCircular : ComponentBase
{
    private const string ScopeId = "b-ti1omoeruj";

    [Parameter]
    public double Value { get; set; }

    [Parameter]
    public double Max { get; set; }

    [Parameter]
    public ProgressVariant Variant { get; set; }

    private string BackgroundClasses
    {
        get
        {
            var backgroundCssClasses = new CssBuilder("background-ring").AddClass("ring-size");
            return AddVariantClass(backgroundCssClasses).Build();
        }
    }

    private string ForegroundClasses
    {
        get
        {
            var backgroundCssClasses = new CssBuilder("value-ring").AddClass("ring-size");
            return AddVariantClass(backgroundCssClasses).Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ring-size");
        builder.AddAttribute(2, "style", "position: relative;");
        builder.AddAttribute(3, ScopeId);

        builder.OpenElement(4, "svg");
        // The circle's outer edge reaches 44 ± (20 + 4/2), that is 22..66, which exactly fills
        // this 44-unit box starting at 22.
        builder.AddAttribute(5, "viewBox", "22 22 44 44");
        builder.AddAttribute(6, "class", BackgroundClasses);
        builder.AddAttribute(7, ScopeId);
        // Markup content is inserted as raw HTML, so the scope attribute has to be written into
        // the string itself to reach the circle.
        builder.AddMarkupContent(8,
            "<circle cx=\"44\" cy=\"44\" r=\"20\" fill=\"none\" stroke-width=\"4\" style=\"stroke: currentColor;\" " +
            ScopeId + "></circle>");
        builder.CloseElement();

        builder.OpenComponent<MudBlazor.MudProgressCircular>(10);
        builder.AddComponentParameter(11, "Value", Value);
        builder.AddComponentParameter(12, "Max", Max);
        builder.AddComponentParameter(13, "Class", ForegroundClasses);
        builder.AddComponentParameter(14, "StrokeWidth", 4);
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(16);
        builder.AddComponentParameter(17, "Size", FontSize.Medium);
        builder.AddComponentParameter(18, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(19, "Color", (FontColor?)FontColor.Secondary);
        // Centres the text absolutely against the outer div, which is why that div is position:
        // relative.
        builder.AddComponentParameter(20, "Style", "position: absolute;left: 50%;transform: translate(-50%, -50%);top: 50%;");
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(textBuilder =>
        {
            // Shows Value as given, not as a share of Max.
            textBuilder.AddContent(22, Value);
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Adds at most one variant class; any ProgressVariant other than Green, Orange or Red adds
    /// none.
    /// </summary>
    private CssBuilder AddVariantClass(CssBuilder cssBuilder)
    {
        return cssBuilder
            .AddClass("variant-green", Variant == ProgressVariant.Green)
            .AddClass("variant-orange", Variant == ProgressVariant.Orange)
            .AddClass("variant-red", Variant == ProgressVariant.Red);
    }
}
