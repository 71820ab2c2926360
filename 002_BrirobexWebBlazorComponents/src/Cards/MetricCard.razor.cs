/*
 * Code-behind for a card showing an optional integer metric under a heading, with a loading flag;
 * the highlight color picks both a CSS modifier and a text color.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class MetricCard : ComponentBase
{
    [Parameter]
    public int? Metric { get; set; }

    [Parameter]
    public string Heading { get; set; }

    [Parameter]
    public bool Highlighted { get; set; }

    [Parameter]
    public IconColor HighlightColor { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    private string HighlightClass
    {
        get
        {
            // Warning maps to "warning" and Danger to "destructive"; any other color gives
            // "highlighted " with a trailing space and no modifier.
            return $"highlighted {HighlightColor switch
            {
                IconColor.Warning => "warning",
                IconColor.Danger => "destructive",
                _ => ""
            }}";
        }
    }

    private FontColor TextColor
    {
        get
        {
            // Unhighlighted cards use Primary whatever the color, so Highlighted false with Danger
            // still yields Primary.
            if (!Highlighted) return FontColor.Primary;

            return HighlightColor switch
            {
                IconColor.Warning => FontColor.Warning,
                IconColor.Danger => FontColor.Destructive,
                _ => FontColor.Primary
            };
        }
    }
}
