/*
 * Renders a risk icon as a flex div wrapping a MudImage, with the image source taken from IconPath
 * and its size and CSS classes chosen by the two boolean parameters.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Risks;

public class RiskIcon : ComponentBase {
    [Parameter]
    public string IconPath { get; set; }

    [Parameter]
    public bool IsCornerIcon { get; set; }

    [Parameter]
    public bool DoPrintBig { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // The fixed sequence numbers 0 to 8 let Blazor match these frames between renders, so each
        // call site keeps its own number.
        builder.OpenElement(0, "div");
        // A non-corner icon gets the class "d-flex " with a trailing space.
        builder.AddAttribute(1, "class", "d-flex " + (IsCornerIcon ? "corner-icon" : ""));
        builder.AddAttribute(2, "b-xzdzuqz9ea");
        builder.OpenComponent<MudImage>(3);
        builder.AddComponentParameter(4, nameof(MudImage.Alt), "risk-icon");
        builder.AddComponentParameter(5, nameof(MudImage.Src), IconPath);
        builder.AddComponentParameter(6, nameof(MudImage.Class), DoPrintBig ? "print-big" : "");
        // Corner icons are 30 by 30 and all others 52 by 52, because Height uses the same choice.
        builder.AddComponentParameter(7, nameof(MudImage.Width), (int?)(IsCornerIcon ? 30 : 52));
        builder.AddComponentParameter(8, nameof(MudImage.Height), (int?)(IsCornerIcon ? 30 : 52));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
