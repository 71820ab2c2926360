/*
 * Wraps a generic switch with a label and an optional secondary hint beneath it. The switch shows
 * Checked and passes each change straight to the parent's CheckedChanged without storing it, so
 * the displayed state only moves when the parent updates Checked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class BrirobexSwitch<T> : ComponentBase
    {
        [Parameter]
        public T Checked { get; set; }

        [Parameter]
        public EventCallback<T> CheckedChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Hint { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSwitch<T>>(0);
            builder.AddComponentParameter(1, "Value", Checked);
            // The callback built from CheckedChanged passes the new value through unchanged;
            // nothing in this component assigns Checked.
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<T>(this, CheckedChanged));
            builder.AddComponentParameter(3, "Color", Color.Primary);
            // Aligns the switch with the top of the text block rather than its vertical centre.
            builder.AddComponentParameter(4, "Class", "d-flex align-start");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "pt-2");

                content.OpenComponent<BrirobexText>(8);
                content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Label)));
                content.CloseComponent();

                // Null or whitespace-only hints are skipped and only the label is shown, e.g. a
                // Hint of " " renders no second line.
                if (!string.IsNullOrWhiteSpace(Hint))
                {
                    content.OpenComponent<BrirobexText>(11);
                    content.AddComponentParameter(12, "Weight", FontWeight.Book);
                    content.AddComponentParameter(13, "Color", FontColor.Secondary);
                    content.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, Hint)));
                    content.CloseComponent();
                }

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
