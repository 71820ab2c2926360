/*
 * Renders a list of metric models as one outer div. For each model it adds a block with the metric
 * text as an h4 heading and the supporting text as a paragraph beneath it. The parameter defaults
 * to an empty list, so when it is not set only the empty outer div is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Models;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.OSI.BiosecurityInfo
{
    public class OsiMetrics : ComponentBase
    {
        [Parameter]
        public List<OsiMetricsModel> OsiMetricsModels { get; set; } = new List<OsiMetricsModel>();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "osi-metrics");
            __builder.AddAttribute(2, "b-2a4gn2s0p2");
            // Every pass of the loop reuses sequence numbers 3 to 14, and no key is set, so on
            // re-render the items are matched by their position in the list.
            foreach (OsiMetricsModel model in OsiMetricsModels)
            {
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "osi-metrics-content");
                __builder.AddAttribute(5, "b-2a4gn2s0p2");
                __builder.OpenElement(6, "h4");
                __builder.AddAttribute(7, "class", "osi-metrics-content-metric");
                __builder.AddAttribute(8, "b-2a4gn2s0p2");
                __builder.AddContent(9, model.MetricText);
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\r\n            ");
                __builder.OpenElement(11, "p");
                __builder.AddAttribute(12, "class", "osi-metrics-content-subtext");
                __builder.AddAttribute(13, "b-2a4gn2s0p2");
                __builder.AddContent(14, model.SupportingText);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
