/*
 * Renders a percentage change as a chip inside a tooltip, holding a direction icon and a number,
 * followed by a description text. The sign of Percent alone picks the icon, colour and CSS class,
 * through three switches that use the same ranges. Positive gives the upward path, Primary and
 * "up"; zero gives the circle, Default and "zero"; negative gives the downward path, Error and
 * "down". int.MaxValue is treated as a special value and is shown as an infinity symbol instead of
 * digits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Elements;

public class PercentDirectionIndicatorChip : ComponentBase
{
    private const string ScopeId = "b-tb5b6rack5";

    private const string upwardsChevronPath =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M4 12l1.41 1.41L11 7.83V20h2V7.83l5.58 5.59L20 12l-8-8-8 8z\"/>";

    private const string circlePath =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>";

    private const string downwardsChevronPath =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 12l-1.41-1.41L13 16.17V4h-2v12.17l-5.58-5.59L4 12l8 8 8-8z\"/>";

    [Parameter]
    public int Percent { get; set; }

    [Parameter]
    public string Tooltip { get; set; }

    [Parameter]
    public string Description { get; set; }

    [Parameter]
    public string Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class concatenates as empty, which leaves just "d-flex ".
        builder.AddAttribute(1, "class", "d-flex " + Class);
        builder.AddAttribute(2, ScopeId);

        // Computed once and captured by the lambda below, so the icon and the percent text share
        // one colour.
        var color = GetMudColorForPercent(Percent);

        builder.OpenComponent<MudBlazor.MudTooltip>(3);
        builder.AddComponentParameter(4, "Text", Tooltip);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(chipBuilder =>
        {
            chipBuilder.OpenElement(6, "div");
            chipBuilder.AddAttribute(7, "class", "chip " + GetClassForPercent(Percent));
            chipBuilder.AddAttribute(8, ScopeId);

            chipBuilder.OpenComponent<MudBlazor.MudIcon>(9);
            chipBuilder.AddComponentParameter(10, "Icon", GetIconForPercent(Percent));
            chipBuilder.AddComponentParameter(11, "Color", color);
            chipBuilder.AddComponentParameter(12, "Size", MudBlazor.Size.Small);
            chipBuilder.AddComponentParameter(13, "Class", "mr-1 mb-0pt5");
            chipBuilder.CloseComponent();

            // int.MaxValue is positive, so it still gets the upward icon, Primary colour and "up"
            // class. Only the text differs: the infinity symbol is in Secondary and the "%" is in
            // the chip colour.
            if (Percent == int.MaxValue)
            {
                chipBuilder.OpenComponent<MudBlazor.MudText>(14);
                chipBuilder.AddComponentParameter(15, "Color", MudBlazor.Color.Secondary);
                chipBuilder.AddComponentParameter(16, "Typo", MudBlazor.Typo.h5);
                chipBuilder.AddComponentParameter(17, "Class", "infinity");
                chipBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(19, Resource.InfinitySymbol);
                }));
                chipBuilder.CloseComponent();

                chipBuilder.OpenComponent<MudBlazor.MudText>(21);
                chipBuilder.AddComponentParameter(22, "Color", color);
                chipBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(24, "%");
                }));
                chipBuilder.CloseComponent();
            }
            else
            {
                // For example, Percent = -12 gives the downward icon, Error colour, class "chip
                // down" and the text "-12%".
                chipBuilder.OpenComponent<MudBlazor.MudText>(25);
                chipBuilder.AddComponentParameter(26, "Color", color);
                chipBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(28, Percent);
                    textBuilder.AddContent(29, "%");
                }));
                chipBuilder.CloseComponent();
            }

            chipBuilder.CloseElement();
        }));
        builder.CloseComponent();

        // Sits outside the MudTooltip, so the tooltip text belongs to the chip alone and not to
        // the description.
        builder.OpenComponent<MudBlazor.MudText>(31);
        builder.AddComponentParameter(32, "Typo", MudBlazor.Typo.body2);
        builder.AddComponentParameter(33, "Style", "margin-top: 2px; margin-left: 6px;");
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(textBuilder =>
        {
            textBuilder.AddContent(35, Description);
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private string GetIconForPercent(int percent)
    {
        // Any negative value, including int.MinValue, falls to the discard arm.
        return percent switch
        {
            > 0 => upwardsChevronPath,
            0 => circlePath,
            _ => downwardsChevronPath
        };
    }

    /// <summary>
    /// Uses the same three sign ranges as GetIconForPercent and GetClassForPercent, so icon, colour
    /// and class always agree.
    /// </summary>
    private MudBlazor.Color GetMudColorForPercent(int percent)
    {
        return  percent switch
        {
            > 0 => MudBlazor.Color.Primary,
            0 => MudBlazor.Color.Default,
            _ => MudBlazor.Color.Error
        };
    }

    private string GetClassForPercent(int percent)
    {
        return percent switch
        {
            > 0 => "up",
            0 => "zero",
            _ => "down"
        };
    }
}
