/*
 * Wraps a form control in a div with an optional label, a required star, an error message and a
 * hint. The child content renders between the label and the messages, and the error and the hint
 * can both appear, with the error first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public class OpInputGroup : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string InputId { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Hint { get; set; }
        [Parameter] public string ErrorText { get; set; }
        [Parameter] public bool Required { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Style { get; set; }
        /// <summary>
        /// Class is appended after a space, so a null Class leaves only the base name with a
        /// trailing space.
        /// </summary>
        private string CombinedClass => "op-input-group " + Class;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CombinedClass);
            builder.AddAttribute(2, "style", Style);

            // A blank Label drops the whole label element, so the Required star shows only when
            // there is a label.
            if (!string.IsNullOrWhiteSpace(Label))
            {
                builder.OpenElement(3, "label");
                builder.AddAttribute(4, "class", "op-input-label body-1");
                // Links the label to the control whose id equals InputId, so clicking the label
                // focuses that control.
                builder.AddAttribute(5, "for", InputId);
                builder.OpenElement(6, "span");
                builder.AddContent(7, Label);
                builder.CloseElement();
                if (Required)
                {
                    builder.OpenElement(8, "span");
                    builder.AddAttribute(9, "class", "op-input-label-star");
                    builder.AddContent(10, "*");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.AddContent(11, ChildContent);

            if (!string.IsNullOrWhiteSpace(ErrorText))
            {
                builder.OpenElement(12, "p");
                builder.AddAttribute(13, "class", "op-input-error body-2");
                builder.AddContent(14, ErrorText);
                builder.CloseElement();
            }

            // Each message is rendered only when it is non-blank.
            if (!string.IsNullOrWhiteSpace(Hint))
            {
                builder.OpenElement(15, "p");
                builder.AddAttribute(16, "class", "op-input-hint body-2");
                builder.AddContent(17, Hint);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
