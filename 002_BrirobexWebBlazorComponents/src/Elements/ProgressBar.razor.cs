/*
 * Draws a horizontal progress bar as a single div whose background gradient fills the fraction
 * Value of its width.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Globalization;

namespace Brirobex.WebBlazor.Components.Elements;

public class ProgressBar : ComponentBase
{
    private const string ScopeId = "b-vxvgghbck8";

    [Parameter]
    public double Value { get; set; }

    /// <summary>
    /// Value is a fraction, so 0.25 becomes "25%". It is not clamped, and the invariant culture
    /// keeps a "." decimal separator that CSS can parse.
    /// </summary>
    private string Percentage => (Value * 100).ToString(CultureInfo.InvariantCulture) + "%";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "progress-bar");
        builder.AddAttribute(2, "style",
            "background: linear-gradient(to right, var(--web-harvest-midnight-500) " + Percentage +
            ", var(--web-gray-100) " + Percentage + ")");
        builder.AddAttribute(3, ScopeId);
        builder.CloseElement();
    }
}
